/*
 * Checks the game's start sequence and its saves. A plain start opens the Logo scene with
 * LogoWindow, then within 6 seconds reaches Main with the first fish's localized name, a Fish01
 * clone and three save files. Loading the first scene again must leave a single GameApp. The
 * second test edits the save files and restarts with keepSaves, so the managers must read those
 * edits back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Valmevia.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartGoesFromLogoToMainWithTheFirstFish()
        {
            World.Start();
            Assert.Equal("Logo", MonoSingleton<LevelManager>.Instance.CurrentSceneId);
            Assert.NotNull(GameObject.Find("UIRoot/LogoWindow"));

            World.WaitFor(() => GameObject.Find("UIRoot/MainWindow") != null, 6, "the main window");
            Assert.Equal("Main", MonoSingleton<LevelManager>.Instance.CurrentSceneId);
            Assert.Null(GameObject.Find("UIRoot/LogoWindow"));
            Assert.Equal(Localization.GetText(101), World.Find<Text>("UIRoot/MainWindow/FishModel/UnLock/Text").text);
            Assert.NotNull(GameObject.Find("Fish01(Clone)"));
            foreach (string file in new[] { "FishFile.txt", "EffectFile.txt", "FishDebris.txt" })
                Assert.True(File.Exists(Path.Combine(World.SaveFolder, file)), file);

            // The first scene loaded again brings a second GameApp, which goes at once and starts nothing.
            UnityEngine.SceneManagement.SceneManager.LoadScene("GsNone");
            Assert.Single(Engine.RootObjects, o => o.GetComponent<GameApp>() != null);
            Assert.Equal("GsNone", MonoSingleton<LevelManager>.Instance.CurrentSceneId);
        }

        [Fact]
        public void ASecondStartReadsTheSavesBack()
        {
            World.Start();
            string fishFile = Path.Combine(World.SaveFolder, "FishFile.txt");
            // Two owned fish and one effect entry with id 3 are written before the restart that
            // keeps saves.
            File.WriteAllText(fishFile, "[{\"ID\":1,\"Have\":1},{\"ID\":2,\"Have\":1}]");
            File.WriteAllText(Path.Combine(World.SaveFolder, "EffectFile.txt"), "[{\"ID\":3,\"Lock\":1}]");

            World.Start(keepSaves: true);
            var fishes = MonoSingleton<EntityManager>.Instance.GetPlayerFishList();
            Assert.Equal(2, fishes.Count);
            Assert.Equal(1, fishes[1].Have);
            var effects = MonoSingleton<EffectManager>.Instance.GetEffects();
            Assert.Single(effects);
            Assert.Equal(3, effects[0].id);
            // The fish save must still hold exactly the text written before the restart.
            Assert.Equal("[{\"ID\":1,\"Have\":1},{\"ID\":2,\"Have\":1}]", File.ReadAllText(fishFile));
        }
    }
}
