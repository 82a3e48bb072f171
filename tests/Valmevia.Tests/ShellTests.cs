/*
 * Drives the game's shell through the shared World harness. Each test starts the game with
 * World.Start or a fight with Match.Start, feeds it key presses and pointer events, and then
 * checks objects under UIRoot, the LevelManager scene id and manager state. The exit-prompt tests
 * share AssertPromptOnLeft, which checks the prompt just after Escape opens it. Later tests cover
 * the login button, the touch window's steering and boost, language switching with its stored
 * setting, and progress reloaded from saves by a restart with keepSaves.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Valmevia.Tests
{
    public class ShellTests
    {
        /// <summary>
        /// Path prefix of the popup window; child names such as "Left", "Right" and "Content" are
        /// appended to it.
        /// </summary>
        const string Pop = "UIRoot/PopWindow/";

        /// <summary>
        /// Checks a freshly opened prompt: its content shows localized entry 302 in the current
        /// language, and the cloned selection marker sits exactly on the Left button, so left is
        /// the default choice.
        /// </summary>
        static void AssertPromptOnLeft()
        {
            Assert.Equal(Localization.GetText(302), World.Find<Text>(Pop + "Content").text);
            Assert.Equal(World.Find<RectTransform>(Pop + "Left").position, World.Find<Image>(Pop + "SelectItem(Clone)").rectTransform.position);
        }

        [Fact]
        public void BackOpensTheExitPromptWhoseLeftButtonQuits()
        {
            World.Start();
            World.Press(KeyCode.Escape);
            AssertPromptOnLeft();
            World.Press(KeyCode.RightArrow);
            Assert.Equal(World.Find<RectTransform>(Pop + "Right").position, World.Find<Image>(Pop + "SelectItem(Clone)").rectTransform.position);
            // Back on the left button, a second Escape while the prompt is open must not stack
            // another prompt: exactly one PopUpBoxWindow stays under UIRoot, and nothing has quit
            // yet.
            World.Press(KeyCode.LeftArrow);
            World.Press(KeyCode.Escape);
            Assert.Single(GameObject.Find("UIRoot").GetComponentsInChildren<PopUpBoxWindow>());
            Assert.False(Engine.QuitRequested);
            // Confirming with the left button selected is what sets QuitRequested.
            World.Press(KeyCode.JoystickButton0);
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void TheRightButtonClosesThePromptAndTheWindowGoesOn()
        {
            World.Start();
            // Waits up to 6 seconds until Main is the current scene and no FadePanel clone
            // remains, so the prompt opens over the main window.
            World.WaitFor(() => MonoSingleton<LevelManager>.Instance.CurrentSceneId == "Main" && GameObject.Find("UIRoot/FadePanel(Clone)") == null, 6, "the main scene");
            World.Press(KeyCode.Escape);
            AssertPromptOnLeft();
            // While the prompt is up, the main window has no Fish01 clone and ignores DownArrow,
            // leaving its selection marker disabled.
            Assert.Null(GameObject.Find("Fish01(Clone)"));
            World.Press(KeyCode.DownArrow);
            Assert.False(World.Find<Image>("UIRoot/MainWindow/SelectItem(Clone)").enabled);
            World.Press(KeyCode.RightArrow);
            World.Press(KeyCode.JoystickButton0);
            Assert.Null(GameObject.Find("UIRoot/PopWindow"));
            // Closing with the right button removes the popup, the fish model appears, and
            // DownArrow enables the marker again.
            Assert.NotNull(GameObject.Find("Fish01(Clone)"));
            World.Press(KeyCode.DownArrow);
            Assert.True(World.Find<Image>("UIRoot/MainWindow/SelectItem(Clone)").enabled);
            Assert.False(Engine.QuitRequested);
        }

        [Fact]
        public void TheFightAndSettlementWindowsPauseForThePrompt()
        {
            Match.Start();
            World.Press(KeyCode.Escape);
            AssertPromptOnLeft();
            // The fight's GameInput is disabled while the prompt is open and is enabled again once
            // the right button closes it.
            Assert.False(MonoSingleton<GameInput>.Instance.enabled);
            World.Press(KeyCode.RightArrow);
            World.Press(KeyCode.JoystickButton0);
            Assert.Null(GameObject.Find("UIRoot/PopWindow"));
            Assert.True(MonoSingleton<GameInput>.Instance.enabled);

            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.SettlementWindow);
            World.Press(KeyCode.Escape);
            AssertPromptOnLeft();
            World.Press(KeyCode.RightArrow);
            World.Press(KeyCode.JoystickButton0);
            Assert.Null(GameObject.Find("UIRoot/PopWindow"));
            // Closing the prompt over the settlement window keeps the Fish scene; the next confirm
            // is handled by the settlement window and returns to Main within 10 seconds.
            Assert.Equal("Fish", MonoSingleton<LevelManager>.Instance.CurrentSceneId);
            World.Press(KeyCode.JoystickButton0);
            World.WaitFor(() => MonoSingleton<LevelManager>.Instance.CurrentSceneId == "Main", 10, "the main scene");
        }

        [Fact]
        public void TheLoginSceneShowsItsButtonWhichGoesToMain()
        {
            World.Start();
            World.WaitFor(() => MonoSingleton<LevelManager>.Instance.CurrentSceneId == "Main", 6, "the main scene");
            Engine.Run(4);
            SceneManager.LoadScene("Login");
            // Loading Login directly updates LevelManager's scene id at once.
            Assert.Equal("Login", MonoSingleton<LevelManager>.Instance.CurrentSceneId);
            GameObject button = GameObject.Find("UIRoot/LoginWindow/Button");
            Assert.NotNull(button);
            Pointer.Click(button);
            // The click hides the button immediately; the move to Main must then finish within 3
            // seconds, replacing LoginWindow with MainWindow.
            Assert.False(button.activeSelf);
            World.WaitFor(() => MonoSingleton<LevelManager>.Instance.CurrentSceneId == "Main", 3, "the main scene");
            Assert.Null(GameObject.Find("UIRoot/LoginWindow"));
            Assert.NotNull(GameObject.Find("UIRoot/MainWindow"));
        }

        [Fact]
        public void TheTouchWindowSteersAndBoostsTheMainFish()
        {
            Match.Start();
            Match.Still();
            Fish player = Match.Player;
            // The player is stilled and put at the origin, so its position after input comes from
            // steering alone.
            Match.Place(player, 0, 0, 0);
            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.EasyWindow);
            float speed = player.MoveSpeed;

            // Holding left and up together for 30 steps must turn the fish to 45 degrees and move
            // it along the diagonal: x below -1, y above 1, and the two equal in size to 3 decimal
            // places.
            for (int i = 0; i < 30; i++)
            {
                Input.Press(KeyCode.LeftArrow);
                Input.Press(KeyCode.UpArrow);
                Engine.Step();
            }
            Assert.Equal(45f, player.FishAngle, 3);
            Assert.True(player.EntityPos.x < -1f && player.EntityPos.y > 1f);
            Assert.Equal(-player.EntityPos.x, player.EntityPos.y, 3);
            // Two steps with no input bring the Animator back to "Stand".
            Engine.Step();
            Engine.Step();
            Assert.Equal("Stand", player.EntityTransform.GetComponentInChildren<Animator>().CurrentState);

            GameObject boost = GameObject.Find("UIRoot/EasyWindow/btnSpeed");
            // Holding btnSpeed sets MoveSpeed to the config's AddSpeed, and releasing it restores
            // the speed read before any input.
            Pointer.Down(boost);
            Assert.Equal(player.config.AddSpeed, player.MoveSpeed);
            Pointer.Up(boost);
            Assert.Equal(speed, player.MoveSpeed);
        }

        [Fact]
        public void LanguagesSwitchAndTheChoiceIsRemembered()
        {
            World.Start();
            // Exactly two language files are supported, compared after sorting by name.
            Assert.Equal(new[] { "Text_CN", "Text_EN" }, Localization.GetSupported().Select(l => l.fileName).OrderBy(n => n));
            Assert.True(Localization.SetLanguage(1, true));
            Assert.Equal("小丑鱼", Localization.GetText(101));
            Assert.True(Localization.SetLanguage(2, false));
            Assert.Equal("Clownfish", Localization.GetText(101));
            // An unknown language id returns false and leaves the English text in place, and
            // Reload keeps it as well.
            Assert.False(Localization.SetLanguage(9, false));
            Assert.Equal("Clownfish", Localization.GetText(101));
            Localization.Reload();
            Assert.Equal("Clownfish", Localization.GetText(101));

            Application.persistentDataPath = World.Persistent;
            // After the path is set back to World.Persistent, the stored DefaultLanguage is 2, the
            // last language chosen; the 1 is only the fallback when the key is absent.
            Assert.Equal(2, PlayerSettings.GetInt("DefaultLanguage", 1));
            // Puts language 1 back for the tests that follow.
            Localization.SetLanguage(1, false);
        }

        [Fact]
        public void ProgressStaysFromOneStartToTheNext()
        {
            World.Start();
            MonoSingleton<EntityManager>.Instance.UnLockFish(3);
            MonoSingleton<EffectManager>.Instance.UnLockEffect(5);
            MonoSingleton<FishDebrisManager>.Instance.UpdateNum(4, 7);

            World.Start(keepSaves: true);
            // The restart with kept saves reloads unlocked fish 3, effect 5 and debris id 4 with
            // count 7, while fish 2 stays locked.
            Assert.Equal(1, MonoSingleton<EntityManager>.Instance.GetFish(3).Have);
            Assert.Equal(0, MonoSingleton<EntityManager>.Instance.GetFish(2).Have);
            Assert.Equal(1, MonoSingleton<EffectManager>.Instance.GeEffect(5).unLock);
            Assert.Equal(7, MonoSingleton<FishDebrisManager>.Instance.GetDebrisNumToID(4));

            // The debris save is overwritten with one entry for id 1; after a restart, updating id
            // 2, which the file lacks, still yields a count of 1.
            File.WriteAllText(Path.Combine(World.SaveFolder, "FishDebris.txt"), "[{\"ID\":1,\"Num\":0}]");
            World.Start(keepSaves: true);
            MonoSingleton<FishDebrisManager>.Instance.UpdateNum(2, 1);
            Assert.Equal(1, MonoSingleton<FishDebrisManager>.Instance.GetDebrisNumToID(2));

            var before = ConfigPool.GetPool<FishConfig>();
            // Reloading the configs replaces the FishConfig pool object but keeps the same keys
            // and the same speed for fish 3.
            Assert.True(ConfigPool.Instance.Reload());
            Assert.NotSame(before, ConfigPool.GetPool<FishConfig>());
            Assert.Equal(before.Keys, ConfigPool.GetPool<FishConfig>().Keys);
            Assert.Equal(((FishConfig)before[3]).Speed, ConfigPool.GetConfig<FishConfig>(3).Speed);
        }
    }
}
