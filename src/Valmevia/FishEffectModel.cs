/*
 * Tracks which fish effects are unlocked and saves that state to EffectFile.txt through
 * LocalArchive. FishEffect is a plain record of a config ID and an unLock flag, where 1 means
 * unlocked. On Initialize, EffectManager loads the saved records, or on first run builds one per
 * FishEffectConfig with only the first unlocked and writes the file. UnLockEffect sets the flag,
 * rewrites the whole file and posts EffectModelEvent.UnLockEffect with the effect ID.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Valmevia
{
    public class FishEffect
    {
        public int id;
        /// <summary>
        /// Saved under the JSON key Lock, even though 1 means unlocked.
        /// </summary>
        public int unLock = 0;
    }
    public class EffectManager : MonoSingleton<EffectManager>
    {
        const string kFileName = "EffectFile.txt";
        readonly List<FishEffect> fishEffects = new List<FishEffect>();

        public override void Initialize()
        {
            OnLoadFile();
        }

        private void OnLoadFile()
        {
            var jdata = LocalArchive.ReadJson(kFileName);
            // A missing or empty file is treated as a first run.
            if (jdata == null || jdata.Count == 0)
            {
                OnFirstLoad();
                return;
            }
            for (int i = 0; i < jdata.Count; i++)
            {
                int id = (int)jdata[i]["ID"];
                var fishEffect = new FishEffect();
                fishEffect.id = id;
                fishEffect.unLock = (int)jdata[i]["Lock"];
                fishEffects.Add(fishEffect);
            }
        }
        public List<FishEffect> GetEffects()
        {
            // Returns the live list, so changes made by callers are saved on the next write.
            return fishEffects;
        }
        private void OnFirstLoad()
        {
            var fishPool = ConfigPool.GetPool<FishEffectConfig>();
            if (fishPool == null)
            {
                Debuger.Log("Find FishEffectConfig Is Null");
                return;
            }
            var jdata = new JsonData();
            int i = 0;
            foreach (var item in fishPool.Values)
            {
                var fishEffectCfg = item as FishEffectConfig;
                if (fishEffectCfg == null)
                {
                    Debuger.Log("fishConfig 转换失败");
                    // A config of the wrong type ends the loop; the effects before it are kept and
                    // saved.
                    break;
                }
                var tdata = new JsonData();
                tdata["ID"] = fishEffectCfg.id;
                var fishEffect = new FishEffect();
                fishEffect.id = fishEffectCfg.id;
                // Only the first config in the pool's enumeration order starts unlocked.
                if (i == 0)
                {
                    fishEffect.unLock = 1;
                }
                else
                {
                    fishEffect.unLock = 0;
                }
                tdata["Lock"] = fishEffect.unLock;
                fishEffects.Add(fishEffect);
                jdata.Add(tdata);
                i++;
            }
            LocalArchive.WriteJson(kFileName, jdata);
        }
        void WriteData()
        {
            var jdata = new JsonData();
            for (int i = 0; i < fishEffects.Count; i++)
            {
                JsonData tdata = new JsonData();
                tdata["ID"] = fishEffects[i].id;
                tdata["Lock"] = fishEffects[i].unLock;
                jdata.Add(tdata);
            }
            LocalArchive.WriteJson(kFileName, jdata);
        }
        /// <summary>
        /// Linear search by config ID; returns null when none matches.
        /// </summary>
        public FishEffect GeEffect(int id)
        {
            for (int i = 0; i < fishEffects.Count; i++)
            {
                if (fishEffects[i].id == id)
                {
                    return fishEffects[i];
                }
            }
            return null;
        }
        public override void Release()
        {
            fishEffects.Clear();
        }
        public void UnLockEffect(int effID)
        {
            var effect = GeEffect(effID);
            if (effect != null)
            {
                effect.unLock = 1;
            }
            // Saves and posts the event even when no effect has this ID.
            WriteData();
            EventDispatcher.PostEvent(EffectModelEvent.UnLockEffect, null, effID);
        }


    }
}
