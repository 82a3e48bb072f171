/*
 * Keeps a pool of food objects in the scene as a singleton. Initialize loads FoodConfig row 1 and
 * fills the pool to FoodCount. Update tops the pool back up to MinNum every UpdateTime seconds.
 * Delete, called when a fish eats, destroys one item and drops it from the list, and Release
 * clears everything.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
namespace Valmevia
{
    public class FoodManager : MonoSingleton<FoodManager>
    {
        FoodConfig foodConfig;
        /// <summary>
        /// Without a config the method returns before base.Initialize, and Update then does
        /// nothing.
        /// </summary>
        public override void Initialize()
        {
            foodConfig = ConfigPool.GetConfig<FoodConfig>(1);
            if (foodConfig == null)
            {
                Debuger.Log("FoodConfig is null");
                return;
            }
            CreateFirstGo();
            base.Initialize();
        }
        /// <summary>
        /// 开始产生的食物
        /// </summary>
        readonly List<GameObject> foodList = new List<GameObject>();

        public void Delete(GameObject go)
        {
            if (go != null)
            {
                GameObject.Destroy(go);
                foodList.Remove(go);
            }
        }
        public void ClearFood()
        {
            for (int i = 0; i < foodList.Count; i++)
            {
                GameObject.Destroy(foodList[i]);
            }
            foodList.Clear();
        }
        void CreateFirstGo()
        {
            while (foodList.Count < foodConfig.FoodCount)
            {
                CreateFood();
            }
        }

        /// <summary>
        /// Picks a random prefab and tries up to 1000 random points inside the configured bounds,
        /// looking for one far enough from all existing food. If none is found, the food keeps its
        /// instantiated position; it is added to the list either way.
        /// </summary>
        void CreateFood()
        {
            string prefabName = foodConfig.ResName[RandomHelper.Range(0, foodConfig.ResName.Length)];
            GameObject go = Singleton<ResourcesManager>.Instance.GetResource<GameObject>(prefabName, "Art/Food/");
            if (go != null)
            {
                go = GameObject.Instantiate(go);
            }
            int i = 0;
            while (i < 1000)
            {
                float posX = RandomHelper.Range(foodConfig.Left, foodConfig.Right);
                float posY = RandomHelper.Range(foodConfig.Top, foodConfig.Bottom);
                if (IsCreate(posX, posY))
                {
                    go.transform.position = new Vector3(posX, posY);
                    break;
                }
                i++;
            }
            foodList.Add(go);
        }
        public bool IsCreate(float x, float y)
        {
            for (int i = 0; i < foodList.Count; i++)
            {
                // Distance is compared with the squared distance, so it is in squared units; for
                // example, 4 keeps food at least 2 apart.
                if ((foodList[i].transform.position - new Vector3(x, y, 0)).sqrMagnitude < foodConfig.Distance)
                {
                    return false;
                }
            }

            return true;
        }
        public float lastUpdateTime = 0f;
        private void Update()
        {
            if (foodConfig == null) return;
            if (lastUpdateTime == 0f)
            {
                lastUpdateTime = Time.time;
            }
            if (Time.time > (lastUpdateTime + foodConfig.UpdateTime))
            {
                int i = 0;
                // At most 1000 items are created per refill.
                while (i < 1000)
                {
                    if (foodList.Count >= foodConfig.MinNum)
                    {
                        break;
                    }
                    CreateFood();
                    i++;
                }
                lastUpdateTime = Time.time;
            }
        }
        public override void Release()
        {
            ClearFood();
            base.Release();
        }
    }
}
