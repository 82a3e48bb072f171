/*
 * Sets up the fish play scene when it loads. It gives the main fish a view and a follow camera,
 * scatters a configured number of randomly chosen fish, then opens the fight window and turns on
 * input and food. Leaving the scene closes that window, releases input and food, and removes all
 * entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Valmevia
{
    public class FishScene:Scene
    {
        List<Fish> fishes = new List<Fish>();
        private int fishCount;
        protected override void OnSceneInit()
        {
            List<FishConfig> configs = new List<FishConfig>();
            var pool = ConfigPool.GetPool<FishConfig>();
            foreach(var config in pool.Values)
            {
                configs.Add(config as FishConfig);
            }
            
            var fishConfig = pool[1] as FishConfig;

            // fishCount comes from global config 1; if that entry is missing it stays 0 and no
            // extra fish are spawned.
            var info = ConfigPool.GetConfig<GlobalConfig>(1);
            if(info!=null)
            {
                fishCount = info.FishCount;
            }

            var fish=MonoSingleton<EntityManager>.Instance.GetMainEntity() as Fish;

            if (fish != null)
            {
                fish.CreateView();
            }

            //创建摄像机
            var cameraRes = Singleton<ResourcesManager>.Instance.GetResource<GameObject>("Camera", "Camera/");
            var cameraGo=GameObject.Instantiate(cameraRes);
            var followCamera = cameraGo.GetComponent<FollowCamera>();
            followCamera.SetFollow(fish.EntityTransform);

            //创建其余鱼

            int x = 0;
            int y = 0;

            for (int i=0;i<fishCount;i++)
            {
                // Range excludes its upper bound, so the index stays within 0..configs.Count-1.
                var entity = MonoSingleton<EntityManager>.Instance.CreateMonster(configs[RandomHelper.Range(0,configs.Count)]) as Fish;

                entity.Name = MonoSingleton<EntityManager>.Instance.GetFishName();
                // Scores fall in 10..99 because Range excludes its upper bound.
                entity.Score = RandomHelper.Range(10, 100);

                // x and y are whole numbers 0..9, so fish start on a 10 by 10 grid at z = 0, and
                // two fish can share a cell.
                x = RandomHelper.Range(0, 10);
                y = RandomHelper.Range(0, 10);


                var pos = new Vector3(x, y, 0);
                entity.Pos = pos;
                fishes.Add(entity);
            }

            // Views are created only after every fish has its name, score and position set.
            for(int i=0;i<fishes.Count;i++)
            {
                fishes[i].CreateView();
            }

            //打开界面
            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.FightWindow);

            //开启输入
            GameInput.GetSingleton();
            MonoSingleton<GameInput>.Instance.enabled = true;

            //开启食物

            MonoSingleton<FoodManager>.Instance.Initialize();


            base.OnSceneInit();
        }
        protected override void OnSceneExit()
        {
            MonoSingleton<WindowManager>.Instance.CloseWindow(WindowID.FightWindow,true);

            MonoSingleton<GameInput>.Instance.Release();

            MonoSingleton<FoodManager>.Instance.Release();

            MonoSingleton<EntityManager>.Instance.RemoveAll();
            base.OnSceneExit();
        }
    }
}
