/*
 * Decides fish-fragment drops on a kill. GetEffectDebris rolls a chance by fish rank, and
 * GetDebris picks one FishDebrisConfig by an even split of a 1..99 roll. AddDebris then raises
 * that fragment's stored count by one through FishDebrisManager, which saves it. A returned 0
 * means no drop.
 */
using System;
using System.Collections.Generic;
using CaltaLia;
using LitJson;
using UnityEngine;

namespace Valmevia
{

    public class DropManager : MonoSingleton<DropManager>
    {
        public override void Initialize()
        {
            
        }

        public override void Release()
        {
            
        }

        [ContextMenu("Test")]
        private void Test()
        {
            // Context-menu entry in the Inspector that runs one rank-1 roll, which always picks a
            // fragment and adds it to the save.
            int debrisResult =  GetEffectDebris(1);
            Debuger.Log(debrisResult);
        }

        void AddDebris(int id)
        {
            // Reads the current count and writes it back plus one; UpdateNum saves the file and
            // may unlock the fish.
            int num = MonoSingleton<FishDebrisManager>.Instance.GetDebrisNumToID(id);
            
            MonoSingleton<FishDebrisManager>.Instance.UpdateNum(id, num+1);
        }

        /// <summary>
        /// 获取怪物每杀死一次可能掉落的碎片ID，未掉落返回0
        /// </summary>
        /// <param name="rank">（鱼的等级）</param>
        /// <returns></returns>
        public int GetEffectDebris(int rank)
        {
            // Rank 1 always drops. Rank 2 drops on rolls 1..50 and rank 3 on rolls 1..25, out of
            // 1..99, since the upper bound of Range is exclusive. Any other rank never drops.
            if (rank == 1)
            {
                
            }
            else if(rank == 2)
            {
                int num = RandomHelper.Range(1, 100);
                if (num > 50)
                {
                    return 0;
                }
            }else if (rank == 3)
            {
                int num = RandomHelper.Range(1, 100);
                if (num > 25)
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }

            int id = GetDebris();
            AddDebris(id);
            return id;
           
        }

        private int GetDebris()
        {
            Dictionary<int, Config> configs = ConfigPool.GetPool<FishDebrisConfig>();
            if (configs == null)
            {
                Debuger.Log("configs is null");
                return 0;
            }

            int index = 0;
            int num = RandomHelper.Range(1, 100);
            // Each config owns a slice of values; with 3 configs slice is 33 and rolls 1..33
            // map to config 1. Bounds are inclusive on both ends, so a shared edge such as 33 goes
            // to the lower slice. The last slice also takes the rolls that the rounding leaves.
            int slice = 100 / configs.Count;
            while (index < configs.Count)
            {
                if (num >= index * slice && (num <= (index + 1) * slice || index == configs.Count - 1))
                {
                    // Looks the config up by key index + 1, so the configs are taken to be keyed
                    // 1..Count in slice order.
                    FishDebrisConfig debrisConfig = ConfigPool.GetConfig<FishDebrisConfig>(index + 1);
                    if (debrisConfig == null)
                    {
                        return 0;
                    }

                    return debrisConfig.id;
                }

                index +=1;
            }

            return 0;

        }
    }
}
