/*
 * Singleton that owns two static collections: a list of the player's Fish records saved to
 * FishFile.txt through LocalArchive, and a dictionary of live entities keyed by ID. Initialize
 * loads the saved list, or on first run builds one from every FishConfig with only the first owned
 * and writes it out, then fills the name pool. The main fish is stored under its config ID, while
 * monsters get sequential IDs from 10000, so the two ranges stay apart while config IDs are below
 * 10000. GetFishName hands out random localized names without repeats until AddMainEntity resets
 * the pool.
 */
using LitJson;
using System.Collections.Generic;
namespace Valmevia
{
    public class EntityManager : MonoSingleton<EntityManager>
    {
        /// <summary>
        /// Save file used by LoadData, OnFirstInit and WriteData.
        /// </summary>
        const string kFileName = "FishFile.txt";
        /// <summary>
        /// 玩家主角ID
        /// </summary>
        public const int kMainEntityID = 1;
        /// <summary>
        /// First ID given out by CreateMonster; player fish use their config ID instead.
        /// </summary>
        private const int kIdStart = 10000;
        private const int startID = 1;
        private const int endID = 56;
        /// <summary>
        /// 序列自增长ID
        /// </summary>
        private uint id = kIdStart;

        /// <summary>
        /// 实体列表
        /// </summary>
        private static readonly Dictionary<uint, Entity> entities = new Dictionary<uint, Entity>();
        /// <summary>
        /// Static like entities, so it outlives this instance; Release clears both.
        /// </summary>
        static List<Fish> fishList = new List<Fish>();
        public override void Initialize()
        {
            LoadData();
            OnInitNameIds();
        }
        public override void Release()
        {
            entities.Clear();
            fishList.Clear();
        }
		public List<Fish> GetPlayerFishList()
		{
			return fishList;
		}
        /// <summary>
        /// Linear search by EntityID, which for these records equals the config ID; returns null
        /// when no record matches.
        /// </summary>
        public Fish GetFish(int id)
        {
            for (int i = 0; i < fishList.Count; i++)
            {
                if (fishList[i].EntityID == id)
                {
                    return fishList[i];
                }
            }
            return null;
        }
        private void LoadData()
        {
            var jdata = LocalArchive.ReadJson(kFileName);
            // A missing or empty file is treated as a first run.
            if (jdata == null || jdata.Count==0)
            {
                OnFirstInit();
                return;
            }
            for (int i = 0; i < jdata.Count; i++)
            {
                // Each saved record holds only ID and Have; the rest of the fish is rebuilt from
                // the FishConfig with that ID.
                int id= (int)jdata[i]["ID"];
                var config = ConfigPool.GetConfig<FishConfig>(id);
                var fish = new Fish(config);
                fish.EntityID = (uint)id;
                fish.Have = (int)jdata[i]["Have"];
                fish.camp = Camp.Player;
                fishList.Add(fish);
            }
        }
        void OnFirstInit()
        {
            var fishPool = ConfigPool.GetPool<FishConfig>();
            if (fishPool == null)
            {
                Debuger.Log("Find FishConfig Is Null");
                return;
            }
            var jdata = new JsonData();
            int i = 0;
            foreach (var item in fishPool.Values)
            {
                var fishConfig = item as FishConfig;
                if (fishConfig == null)
                {
                    Debuger.Log("fishConfig 转换失败");
                    // A config of the wrong type ends the loop, so only the entries before it are
                    // kept and saved.
                    break;
                }
                var tdata = new JsonData();
                tdata["ID"] = fishConfig.id;
                var fish = new Fish(fishConfig);
                fish.EntityID = (uint)fishConfig.id;
                // Only the first config in the pool's enumeration order starts owned (Have 1); all
                // others start at 0.
                if(i == 0)
                {
                    fish.Have = 1;
                }
                else
                {
                    fish.Have = 0;
                }
                tdata["Have"] = fish.Have;
                fish.camp = Camp.Player;
                fishList.Add(fish);
                jdata.Add(tdata);
                i++;
            }
            // Writing the file here makes the next start take the LoadData path.
            LocalArchive.WriteJson(kFileName, jdata);
        }

        /// <summary>
        /// Rewrites the whole file from fishList on every call, keeping ID and Have only.
        /// </summary>
        public void WriteData()
        {
            var jdata = new JsonData();
            for (int i = 0; i < fishList.Count; i++)
            {
                JsonData tdata = new JsonData();
                tdata["ID"] = (int)fishList[i].EntityID;
                tdata["Have"] = fishList[i].Have;
                jdata.Add(tdata);
            }
            LocalArchive.WriteJson(kFileName, jdata);
        }
        /// <summary>
        /// Pool of name IDs 1 to 55; drawn IDs collect at the end of the array and nameIdx counts
        /// how many there are.
        /// </summary>
        int[] fishIds = new int[55];
        int nameIdx = 0;
        public void UnLockFish(int id)
        {
            for (int i = 0; i < fishList.Count; i++)
            {
                // Marks every record with this ID, then saves even when none matched.
                if (fishList[i].EntityID == id)
                {
                    fishList[i].Have = 1;
                }
            }
            WriteData();
        }
        void OnInitNameIds()
        {
            // Fills the pool with 1 to 55, the IDs later passed to Localization.GetText.
            for (int i = 0; i < 55; i++)
            {
                fishIds[i] = i + 1;
            }
        }
        /// <summary>
        /// 获取随机的名称
        /// 名称来源于鱼表
        /// </summary>
        public string GetFishName()
        {
            // Draws from the front part of the array with Range(0, 55 - nameIdx), which excludes
            // the upper bound. After two draws the upper argument is 53. The pick is then moved to
            // the end so it is not drawn again.
            int idx = RandomHelper.Range(0, fishIds.Length - nameIdx);
            int index = fishIds[idx];
            ChangeArrary(idx);
            nameIdx++;
            return Localization.GetText(index,"");
        }
        /// <summary>
        /// Shifts the entries after idx left by one and puts the taken value last: for idx 1 on
        /// [1,2,3,...,55] the array becomes [1,3,...,55,2].
        /// </summary>
        void ChangeArrary(int idx)
        {
            int value = fishIds[idx];

            for (int i = idx; i < fishIds.Length - 1; i++)
            {
                fishIds[i] = fishIds[i+1];
            }
            fishIds[fishIds.Length - 1] = value;
        }
        public void AddMainEntity(Entity entity)
        {
            var fish = entity as Fish;
            // Resets the draw count before the null check, so all 55 name IDs become eligible
            // again even when the call fails.
            nameIdx = 0;
            if (fish == null)
            {
                Debuger.Log("fish is null");
                return;
            }
            fish.camp = Camp.Player;
            fish.Score = 0;
            fish.Name = Localization.GetText(fish.config.Name, "");
            //当添加主角的时候，最好移除所有的主角实体
            DeleteMainEntity();
            // Dictionary.Add throws on a duplicate key; DeleteMainEntity has already removed any
            // player-camp fish that could share this ID.
            entities.Add(fish.EntityID, entity);
        }
        /// <summary>
        /// 删除主角实体
        /// </summary>
        private void DeleteMainEntity()
        {
            // Iterates over a copy because removing from a Dictionary while enumerating its Values
            // throws.
            foreach (var entity in new List<Entity>(entities.Values))
            {
                var fish = entity as Fish;
                if (fish != null && fish.camp == Camp.Player)
                {
                    entities.Remove(fish.EntityID);
                }
            }
        }

        /// <summary>
        /// 获取主角实体
        /// </summary>
        public Entity GetMainEntity()
        {
            // Returns the first Fish whose camp is Player, or null when there is none.
            foreach (var entity in entities.Values)
            {
                var fish = entity as Fish;
                if (fish != null && fish.camp == Camp.Player)
                {
                    return fish;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns a new list, so callers can change it without touching the dictionary.
        /// </summary>
        public List<Entity> GetAllEntitie()
        {
            var allEntities = new List<Entity>();
            foreach(var item in entities)
            {
                allEntities.Add(item.Value);
            }
            return allEntities;
        }

        /// <summary>
        /// 创建怪物实体
        /// </summary>
        /// <param name="fishConfig">鱼的配置</param>
        public Entity CreateMonster(FishConfig fishConfig)
        {
            // IDs rise by one per call and are not reused after DeleteMonster or Release, since
            // neither resets id.
            Fish fish = new Fish(fishConfig);
            fish.EntityID = id;
            entities.Add(fish.EntityID, fish);
            id++;
            return fish;
        }

        /// <summary>
        /// 寻找怪物实体
        /// </summary>
        /// <param name="monsterID">怪物实体ID</param>
        public Entity FindMonster(uint monsterID)
        {
            Entity monster;
            if (entities.TryGetValue(monsterID, out monster))
            {
                return monster;
            }
            return null;
        }

        /// <summary>
        /// 销毁所有
        /// </summary>
        public void RemoveAll()
        {
            // Releases each view and then drops the entries, unlike RemoveAllView, which keeps
            // them.
            foreach (var monster in entities.Values)
            {
                monster.ReleaseView();
            }
            entities.Clear();
        }
        public void RemoveAllView()
        {
            foreach (var monster in entities.Values)
            {
                monster.ReleaseView();
            }
        }



        /// <summary>
        /// 销毁怪物实体
        /// </summary>
        /// <param name="monsterID">怪物实体ID</param>
        public void DeleteMonster(uint monsterID)
        {
            Entity monster;
            if (entities.TryGetValue(monsterID, out monster))
            {
                monster.ReleaseView();
            }
            // Removing an ID that is not present has no effect.
            entities.Remove(monsterID);
        }




    }
}
