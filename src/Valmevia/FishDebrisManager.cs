/*
 * Keeps the player's count of each fish fragment in memory and in the local archive file
 * FishDebris.txt, stored as a JSON array of objects with ID and Num. Initialize loads the file;
 * when the file is missing or empty, it seeds one zero entry per FishDebrisConfig and writes it.
 * UpdateNum sets a count, saves the whole list, and asks EntityManager to unlock the fragment's
 * fish once the count reaches the config's Num. Lookups go either by fragment id or by fish id
 * mapped to a fragment id through the configs.
 */
using System.Collections.Generic;
using CaltaLia;
using LitJson;

namespace Valmevia
{
    public class FishDebris
    {
        /// <summary>
        /// Fragment id, matched against FishDebrisConfig.id.
        /// </summary>
        public int id;
        public int num;
         
    }

    public class FishDebrisManager : MonoSingleton<FishDebrisManager>
    {
        /// <summary>
        /// File name passed to LocalArchive for both reading and writing.
        /// </summary>
        private const string kFileName = "FishDebris.txt";

        /// <summary>
        /// 鱼碎片列表
        /// </summary>
        private readonly List<FishDebris> fishDebrises = new List<FishDebris>();
        /// <summary>
        /// 初始化 鱼的碎片
        /// </summary>
        public override void Initialize()
        {
            LoadData();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            JsonData data = LocalArchive.ReadJson(kFileName);
            if (data == null || data.Count == 0)
            {
                OnFirstInit();
                return;
            }

            // Entries are appended in file order with no duplicate check, so the lookups below
            // return the first entry with a matching id.
            for (int i = 0; i < data.Count; i++)
            {
                FishDebris debris =  new FishDebris();
                debris.id = (int)data[i]["ID"];
                debris.num = (int)data[i]["Num"];
                
                fishDebrises.Add(debris);
                
            }
        }

        /// <summary>
        /// 获取鱼碎片数量
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetDebrisNum(int id)
        {
            // Takes a fish id, not a fragment id. Returns 0 both when no config names this fish
            // and when the fragment has no saved entry.
            int debrisID = GetDebrisID(id);
            if (debrisID == 0)
            {
                return 0;
            }

            for (int i = 0; i < fishDebrises.Count; i++)
            {
                if (fishDebrises[i].id == debrisID)
                {
                    return fishDebrises[i].num;
                }

            }

            return 0;
        }

        /// <summary>
        /// 通过碎片ID来获取碎片数量
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetDebrisNumToID(int id)
        {
            for (int i = 0; i < fishDebrises.Count; i++)
            {
                if (fishDebrises[i].id == id)
                {
                    return fishDebrises[i].num;
                }

            }

            return 0;
        }

        /// <summary>
        /// 通过FishID获取碎片ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetDebrisID(int id)
        {
            Dictionary<int, Config> configs = ConfigPool.GetPool<FishDebrisConfig>();
            // Returns the id of the first config, in dictionary order, whose FishID matches; a
            // non-FishDebrisConfig entry stops the search with 0.
            foreach (var config in configs.Values)
            {
                FishDebrisConfig debrisConfig = config as FishDebrisConfig;
                if (debrisConfig == null)
                {
                    Debuger.Log("fishDebrisConfig is Null");
                    return 0;
                }
                if (debrisConfig.FishID == id)
                {
                    return debrisConfig.id;
                }
            }

            return 0;
        }
        
        /// <summary>
        /// 更新碎片 
        /// </summary>
        /// <param name="id">碎片ID</param>
        /// <param name="num">碎片数</param>
        public void UpdateNum(int id, int num)
        {
            // id is a fragment id that must exist in the config pool; otherwise the call only
            // logs, and the count is neither changed nor saved.
            FishDebrisConfig debrisConfig = ConfigPool.GetConfig<FishDebrisConfig>(id);
            if (debrisConfig == null)
            {
                Debuger.Log("fishDebrisConfig is null");
                return;
            }
            

            // A configured id missing from the saved list gets its entry here.
            if (!fishDebrises.Exists(d => d.id == id)) fishDebrises.Add(new FishDebris { id = id });
            // Sets rather than adds: callers pass the new total, as DropManager does with the old
            // count plus one.
            for (int i = 0; i < fishDebrises.Count; i++)
            {
                if (fishDebrises[i].id == id)
                {
                    fishDebrises[i].num = num;
                }
            }

            // Example: with config Num 10, setting the count to 10 or more saves and then calls
            // UnLockFish with the config's FishID; any lower count only saves.
            int debrisNum =  GetDebrisNumToID(id);
            // Reaching the configured count unlocks the fish; that count is saved first.
            if (debrisNum >= debrisConfig.Num)
            {
                //解锁鱼
                WriteData();
                MonoSingleton<EntityManager>.Instance.UnLockFish(debrisConfig.FishID);
                return;
            }
            WriteData();
        }

        /// <summary>
        /// 写数据
        /// </summary>
        public void WriteData()
        {
            // The whole list is rewritten each time, in the same ID/Num shape that LoadData reads.
            JsonData data = new JsonData();
            for (int i = 0; i < fishDebrises.Count; i++)
            {
                JsonData jsonData = new JsonData();
                jsonData["ID"] = fishDebrises[i].id;
                jsonData["Num"] = fishDebrises[i].num;
                data.Add(jsonData);
            }
            LocalArchive.WriteJson(kFileName, data);
        }

        /// <summary>
        /// 首次进入，需本地是否存储有FishDBeris文件，无就初始化生成
        /// </summary>
        private void OnFirstInit()
        {
            Dictionary<int, Config> configs = ConfigPool.GetPool<FishDebrisConfig>();
            if (configs == null)
            {
                Debuger.Log("Find FishDebrisConfig Is Null");
                return;
            }
            JsonData data = new JsonData();
            foreach (var config in configs.Values)
            {
                
                // A non-FishDebrisConfig value returns before the file is written, leaving any
                // entries already added only in memory.
                FishDebrisConfig debrisConfig = config as FishDebrisConfig;
                if (debrisConfig == null)
                {
                    Debuger.Log("fishDebrisConfig is null");
                    return;
                }

                FishDebris debris = new FishDebris();
                debris.id = debrisConfig.id;
                debris.num = 0;

                JsonData jsonData = new JsonData();
                jsonData["ID"] = debris.id;
                jsonData["Num"] = debris.num;
                fishDebrises.Add(debris);
                data.Add(jsonData);
            }
            LocalArchive.WriteJson(kFileName, data);
        }

        /// <summary>
        /// 清理数据
        /// </summary>
        public override void Release()
        {
            // Only empties the in-memory list; nothing is written here.
            fishDebrises.Clear();
        }
    }
}
