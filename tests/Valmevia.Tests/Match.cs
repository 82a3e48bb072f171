using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Valmevia.Tests
{
    /// <summary>Gets a match going the way a player does, and sets up the cases that chance would otherwise decide.</summary>
    public static class Match
    {
        /// <summary>Starts the game, waits on Main until its own load has reported, and starts a match with the shown fish.</summary>
        public static void Start(bool keepSaves = false)
        {
            World.Start(keepSaves);
            World.WaitFor(() => MonoSingleton<LevelManager>.Instance.CurrentSceneId == "Main", 6, "the main scene");
            Engine.Run(4);
            for (int i = 0; i < 3; i++)
                World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.JoystickButton0);
            World.WaitFor(() => MonoSingleton<LevelManager>.Instance.CurrentSceneId == "Fish", 12, "the fish scene");
        }

        public static Fish Player { get { return (Fish)MonoSingleton<EntityManager>.Instance.GetMainEntity(); } }

        public static List<Fish> Monsters
        {
            get { return MonoSingleton<EntityManager>.Instance.GetAllEntitie().Cast<Fish>().Where(f => f.camp == Camp.Monster).ToList(); }
        }

        /// <summary>Stills every fish (AI and input off) and puts them apart, above the field, so only what a test places meets.</summary>
        public static void Still()
        {
            MonoSingleton<GameInput>.Instance.enabled = false;
            int i = 0;
            foreach (Fish f in Monsters)
            {
                f.EntityTransform.GetComponent<AIManager>().enabled = false;
                f.EntityPos = new Vector3(-20 + 5 * i++, 30, 0);
            }
            Player.EntityPos = new Vector3(0, 40, 0);
        }

        /// <summary>Where a fish's head or tail trigger is.</summary>
        public static Vector3 Part(Fish fish, string part)
        {
            return fish.EntityTransform.Find("Fish/" + part).position;
        }

        /// <summary>Moves a fish so that its given part lies on a point.</summary>
        public static void Put(Fish fish, string part, Vector3 point)
        {
            fish.EntityPos += point - Part(fish, part);
        }

        /// <summary>Places a fish at a point, heading by Fish.Rotate's angle (0 faces left, 180 right).</summary>
        public static void Place(Fish fish, float x, float y, float angle)
        {
            fish.EntityPos = new Vector3(x, y, 0);
            fish.Rotate(angle);
        }

        /// <summary>Sets a fish's score and lets it take the level that score gives.</summary>
        public static void SetScore(Fish fish, int score)
        {
            fish.Score = score;
            fish.UpdateScore(0, false);
        }

        /// <summary>Makes RandomHelper's draws come from the given values, in turn (each taken as a fraction of the range).</summary>
        public static void Rig(params double[] fractions)
        {
            typeof(RandomHelper).GetField("randomisation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Rigged(fractions));
        }

        public static void Unrig()
        {
            typeof(RandomHelper).GetField("randomisation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        class Rigged : System.Random
        {
            readonly double[] fractions;
            int next;
            public Rigged(double[] fractions) { this.fractions = fractions; }
            protected override double Sample() { return fractions[next++ % fractions.Length]; }
            public override int Next(int min, int max) { return min + (int)(Sample() * (max - min)); }
            public override double NextDouble() { return Sample(); }
        }
    }
}
