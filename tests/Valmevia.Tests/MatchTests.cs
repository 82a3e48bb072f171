/*
 * Drives whole matches through the game's own input, scenes and timers, and checks what each stage
 * produces: loading both ways, match setup, steering and boost, the computer fish, eating and
 * swallowing, the HUD, the rebirth offer and the settlement. Most tests begin with Match.Start,
 * then call Match.Still so that only the fish a test places can meet. They line triggers up with
 * Match.Place and Match.Put, then advance with Engine.Step for one frame or Engine.Run for
 * simulated seconds. Where the game draws random numbers, Match.Rig replaces RandomHelper's
 * source, and a finally block calls Unrig so later tests get ordinary draws again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Valmevia.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// Reads the singleton on every access, so each check sees whichever LevelManager the
        /// current scene holds.
        /// </summary>
        static LevelManager Levels { get { return MonoSingleton<LevelManager>.Instance; } }

        [Fact]
        public void LoadingWaitsForItsFadeInAndTheLoadBothWays()
        {
            // Repeats Match.Start's steps by hand so the fade panel and the Loading scene can be
            // checked between the button press and the Fish scene.
            World.Start();
            World.WaitFor(() => Levels.CurrentSceneId == "Main", 6, "the main scene");
            Engine.Run(4);
            for (int i = 0; i < 3; i++)
                World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.JoystickButton0);
            // The fade panel is already under UIRoot on the frame of the press, before any scene
            // changes.
            Assert.NotNull(GameObject.Find("UIRoot/FadePanel(Clone)"));

            World.WaitFor(() => Levels.CurrentSceneId == "Loading", 3, "the loading scene");
            // Frame count on arrival in Loading; the later check measures Loading's stay from
            // here.
            int loaded = Engine.FrameCount;
            Assert.NotNull(GameObject.Find("UIRoot/LoadingWindow"));
            Assert.Null(GameObject.Find("UIRoot/MainWindow"));
            World.WaitFor(() => Levels.CurrentSceneId == "Fish", 8, "the fish scene");
            // Fish must not take over until at least 121 frames after Loading arrived; a shorter
            // stay fails, and the message gives the measured count.
            Assert.True(Engine.FrameCount - loaded >= 100 + 21, "left Loading after " + (Engine.FrameCount - loaded) + " frames");
            Assert.Null(GameObject.Find("UIRoot/LoadingWindow"));
            Assert.NotNull(GameObject.Find("UIRoot/FightWindow"));

            // The Fish scene's own load reports for 100 frames; a way back before that would hand its completion to Loading.
            Engine.Run(4);
            // Dropping from 100 to 40 points opens the same rebirth prompt as the rebirth test;
            // Right then OK takes the other choice, which leaves the match for Main.
            Match.Still();
            Match.SetScore(Match.Player, 100);
            Match.Player.UpdateScore(-60);
            World.Press(KeyCode.RightArrow);
            World.Press(KeyCode.JoystickButton0);
            World.WaitFor(() => Levels.CurrentSceneId == "Loading", 3, "the loading scene");
            loaded = Engine.FrameCount;
            Assert.NotNull(GameObject.Find("UIRoot/LoadingWindow"));
            Assert.Null(GameObject.Find("UIRoot/FightWindow"));
            World.WaitFor(() => Levels.CurrentSceneId == "Main", 8, "the main scene");
            Assert.True(Engine.FrameCount - loaded >= 100 + 21, "left Loading after " + (Engine.FrameCount - loaded) + " frames");
            Assert.NotNull(GameObject.Find("UIRoot/MainWindow"));
            // Leaving the match clears every entity, so no fish from this match carries into Main.
            Assert.Empty(MonoSingleton<EntityManager>.Instance.GetAllEntitie());
        }

        [Fact]
        public void TheFishSceneBuildsTheMatch()
        {
            Match.Start();
            Fish player = Match.Player;
            // The player's effect is attached under a bone inside its skin, not at the root.
            Assert.NotNull(player.EntityTransform.Find("Fish/skin/Bip01/GD01/Effect01(Clone)"));
            Assert.Equal(Vector3.one, player.EntityTransform.localScale);
            // Level one's size, config.Scale[0], goes on the "Fish" child while the root keeps
            // unit scale.
            Assert.Equal(Vector3.one * player.config.Scale[0], player.EntityTransform.Find("Fish").localScale);

            var monsters = Match.Monsters;
            // The monster count comes from GlobalConfig 1; InRange is inclusive, so starting
            // scores run from 10 to 99, and every name must be non-empty and distinct.
            Assert.Equal(ConfigPool.GetConfig<GlobalConfig>(1).FishCount, monsters.Count);
            Assert.All(monsters, m => Assert.InRange(m.Score, 10, 99));
            Assert.All(monsters, m => Assert.False(string.IsNullOrEmpty(m.Name)));
            Assert.Equal(monsters.Count, monsters.Select(m => m.Name).Distinct().Count());

            FoodConfig food = ConfigPool.GetConfig<FoodConfig>(1);
            // Food items are told apart only by their root object's name starting with "Food".
            var foods = Engine.RootObjects.Where(o => o.name.StartsWith("Food")).Select(o => o.transform.position).ToList();
            Assert.Equal(food.FoodCount, foods.Count);
            // Checks every pair once. The squared distance is compared with food.Distance, so a
            // Distance of 4 requires items at least 2 units apart.
            for (int i = 0; i < foods.Count; i++)
                for (int j = i + 1; j < foods.Count; j++)
                    Assert.True((foods[i] - foods[j]).sqrMagnitude >= food.Distance);
            Assert.NotNull(GameObject.Find("UIRoot/FightWindow"));

            // The camera follows the player at z = -10: at (2, 1) it matches exactly, while at
            // (30, -30) it stops at (8, -4.43) and goes no further.
            Match.Still();
            Match.Place(player, 2, 1, 0);
            Engine.Step();
            Assert.Equal(new Vector3(2, 1, -10), Camera.main.transform.position);
            Match.Place(player, 30, -30, 0);
            Engine.Step();
            Assert.Equal(new Vector3(8f, -4.43f, -10), Camera.main.transform.position);
        }

        [Fact]
        public void ArrowsSteerAndOkBoostsWithinItsBudget()
        {
            Match.Start();
            Match.Still();
            // Still switched GameInput off, so it is switched back on here so that the arrow keys
            // reach the player.
            MonoSingleton<GameInput>.Instance.enabled = true;
            Fish player = Match.Player;
            Match.Place(player, 0, 0, 0);
            // Base speed at level one, which the boost checks compare against.
            float speed = player.config.Speed[0];

            World.Press(KeyCode.RightArrow);
            // Right turns the fish to 180 degrees. After one second it has gone between 1.0 and
            // 1.1 times its speed to the right, with y unchanged.
            Engine.Run(1);
            Assert.Equal(180f, player.FishAngle);
            Assert.InRange(player.EntityPos.x, speed * 1.0f, speed * 1.1f);
            Assert.Equal(0f, player.EntityPos.y);
            World.Press(KeyCode.UpArrow);
            // Up sets the heading on the press itself, before any frame runs.
            Assert.Equal(90f, player.FishAngle);
            // Starting at y = 6 and heading up, one second of swimming stops at topPos rather than
            // beyond it.
            Match.Place(player, 0, 6, 90);
            Engine.Run(1);
            Assert.Equal(player.topPos, player.EntityPos.y);

            // OK sets MoveSpeed to AddSpeed at once. It is still boosted after 3.3 s and back to
            // base by 4.3 s, so the full boost ends between those times.
            World.Press(KeyCode.JoystickButton0);
            Assert.Equal(player.config.AddSpeed, player.MoveSpeed);
            Engine.Run(3.3f);
            Assert.Equal(player.config.AddSpeed, player.MoveSpeed);
            Engine.Run(1);
            Assert.Equal(speed, player.MoveSpeed);

            // After only 1.1 s of rest, a new boost runs out within 2.2 s, because the budget has
            // not fully come back.
            Engine.Run(1.1f);
            World.Press(KeyCode.JoystickButton0);
            Assert.Equal(player.config.AddSpeed, player.MoveSpeed);
            Engine.Run(2.2f);
            Assert.Equal(speed, player.MoveSpeed);

            // After a longer rest, a second OK press during a boost ends it at once and restores
            // base speed.
            Engine.Run(3.5f);
            World.Press(KeyCode.JoystickButton0);
            Assert.Equal(player.config.AddSpeed, player.MoveSpeed);
            World.Press(KeyCode.JoystickButton0);
            Assert.Equal(speed, player.MoveSpeed);
        }

        [Fact]
        public void ComputerFishChaseLowerScoresInRangeOrPatrol()
        {
            Match.Start();
            Match.Still();
            // The hunter's score is higher and the prey sits 2.5 units to its right, at the same
            // height.
            Fish hunter = Match.Monsters[0], prey = Match.Monsters[1];
            Match.SetScore(hunter, 50);
            Match.SetScore(prey, 20);
            Match.Place(hunter, 0, 15, 0);
            Match.Place(prey, 2.5f, 15, 0);
            // Only the hunter's AI is switched back on; the prey stays still.
            hunter.EntityTransform.GetComponent<AIManager>().enabled = true;
            try
            {
                // Every draw returns 0.9. With the prey in range and lower, the hunter heads for
                // it and covers about half a second of its speed along x, with y held at 15.
                Match.Rig(0.9);
                Engine.Run(0.5f);
                Assert.InRange(hunter.EntityPos.x, hunter.MoveSpeed * 0.45f, hunter.MoveSpeed * 0.55f);
                Assert.Equal(15f, hunter.EntityPos.y, 3);

                // The prey is moved out of range and lastSearchTime is reset to 0. The cycling
                // draws 0.2, 0.2, 0.9, 0.9 then give patrol headings: -45 degrees (down and left)
                // after one second, and 135 degrees by 2.5 seconds.
                Match.Place(prey, 20, 20, 0);
                Match.Place(hunter, 0, 0, 0);
                hunter.lastSearchTime = 0;
                Match.Rig(0.2, 0.2, 0.9, 0.9);
                Engine.Run(1);
                Assert.Equal(-45f, hunter.FishAngle, 3);
                Assert.True(hunter.EntityPos.x < -0.5f && hunter.EntityPos.y < -0.5f);
                Engine.Run(1.5f);
                Assert.Equal(135f, hunter.FishAngle, 3);
            }
            finally
            {
                // Runs even when an assert fails, so RandomHelper is never left rigged for later
                // tests.
                Match.Unrig();
            }
        }

        [Fact]
        public void HeadsEatFoodAndTheFieldIsToppedUp()
        {
            Match.Start();
            Match.Still();
            Fish player = Match.Player;
            GameObject food = Engine.RootObjects.First(o => o.name.StartsWith("Food"));
            Match.Place(player, 0, 0, 0);
            // Puts the player's HeadTrigger on the food; one physics step is enough for the
            // trigger to fire.
            Match.Put(player, "HeadTrigger", food.transform.position);
            Engine.Step();
            Assert.Equal(ConfigPool.GetConfig<GlobalConfig>(1).EatFood, player.Score);
            Assert.Equal(0, player.KillCount);
            // A destroyed UnityEngine.Object converts to false, so this checks that the food was
            // destroyed.
            Assert.False(food);

            FoodConfig config = ConfigPool.GetConfig<FoodConfig>(1);
            // Deletes through FoodManager every food item after the first five.
            foreach (GameObject left in Engine.RootObjects.Where(o => o.name.StartsWith("Food")).Skip(5))
                MonoSingleton<FoodManager>.Instance.Delete(left);
            Engine.Step();
            // After one step, five items remain, so the top-up does not run on the next frame.
            Assert.Equal(5, Engine.RootObjects.Count(o => o.name.StartsWith("Food")));
            // Once UpdateTime has passed, plus a margin, the field is topped up to MinNum.
            Engine.Run(config.UpdateTime + 0.5f);
            Assert.Equal(config.MinNum, Engine.RootObjects.Count(o => o.name.StartsWith("Food")));
        }

        [Fact]
        public void TheBiggerFishSwallowsAndLevelsUp()
        {
            Match.Start();
            Match.Still();
            Fish player = Match.Player, small = Match.Monsters[0];
            // At 70 points the player is level 2.
            Match.SetScore(player, 70);
            Match.SetScore(small, 20);
            Assert.Equal(2, player.Level);
            Match.Place(player, 0, 15, 0);
            // The small fish faces right from x = -3, and its head is put on the player's head.
            Match.Place(small, -3, 15, 180);
            Match.Put(small, "HeadTrigger", Match.Part(player, "HeadTrigger"));
            // Errors are cleared for the final check. The Logged handler collects lines for the
            // sound check and is removed right after the step so it does not outlast this test.
            Debug.Errors.Clear();
            var sounds = new System.Collections.Generic.List<string>();
            System.Action<string> listen = line => sounds.Add(line);
            Debug.Logged += listen;
            Engine.Step();
            Debug.Logged -= listen;

            // Each swallow adds the eaten fish's score: 70 + 20 = 90, which reaches level 3. Speed
            // and child scale then come from index 2 of the config arrays.
            Assert.Equal(90, player.Score);
            Assert.Equal(3, player.Level);
            Assert.Equal(1, player.KillCount);
            Assert.Contains("Sound: lvup", sounds);
            Assert.Equal(player.config.Speed[2], player.MoveSpeed);
            Assert.Equal(Vector3.one * player.config.Scale[2], player.EntityTransform.Find("Fish").localScale);
            // The eaten fish falls to score 1 and level 1, gains no kill, and its head collider is
            // switched off.
            Assert.Equal(1, small.Score);
            Assert.Equal(1, small.Level);
            Assert.Equal(0, small.KillCount);
            Assert.False(small.HeadCapsuleCollider.enabled);
            // It shrinks below half scale within 0.2 s and is back at unit scale by 0.5 s. It then
            // reappears with x from -5 to -2.8 and y from 3.6 to 6, head collider on.
            Engine.Run(0.2f);
            Assert.True(small.EntityTransform.localScale.x < 0.5f);
            Engine.Run(0.3f);
            Assert.Equal(Vector3.one, small.EntityTransform.localScale);
            Assert.InRange(small.EntityPos.x, -5f, -2.8f);
            Assert.InRange(small.EntityPos.y, 3.6f, 6f);
            Assert.True(small.HeadCapsuleCollider.enabled);

            Fish other = Match.Monsters[1];
            Match.SetScore(other, 10);
            Match.Place(other, 5, 15, 0);
            Match.Place(player, 0, 15, 0);
            // A smaller fish's tail on the bigger fish's head also counts as a swallow: 90 + 10 =
            // 100, and the kill count rises to 2.
            Match.Put(other, "TailTrigger", Match.Part(player, "HeadTrigger"));
            Engine.Step();
            Assert.Equal(100, player.Score);
            Assert.Equal(2, player.KillCount);
            Assert.Equal(1, other.Score);
            Assert.False(other.HeadCapsuleCollider.enabled);
            // No error was logged across either swallow.
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void EqualLevelsTradePointsAndASmallHeadOnABigTailIsPushedBack()
        {
            Match.Start();
            Match.Still();
            Fish a = Match.Monsters[0], b = Match.Monsters[1];
            int eat = ConfigPool.GetConfig<GlobalConfig>(1).EatFood;
            // 40 and 35 points meeting head to head: a gains 2 * eat, b loses 2 * eat, neither is
            // swallowed, and b's head collider stays on.
            Match.SetScore(a, 40);
            Match.SetScore(b, 35);
            Match.Place(a, 0, 15, 0);
            Match.Place(b, -3, 15, 180);
            Match.Put(b, "HeadTrigger", Match.Part(a, "HeadTrigger"));
            Engine.Step();
            Assert.Equal(40 + 2 * eat, a.Score);
            Assert.Equal(35 - 2 * eat, b.Score);
            Assert.Equal(0, b.KillCount);
            Assert.True(b.HeadCapsuleCollider.enabled);

            Match.SetScore(a, 20);
            Match.SetScore(b, 100);
            Match.Place(a, 0, 20, 0);
            Match.Place(b, -4, 20, 0);
            // The smaller fish's head touches the bigger fish's tail. Points move by the test's
            // formula, (3 - 1) * eat * 1 (2 when eat is 1), from b to a, with no kill.
            Match.Put(b, "TailTrigger", Match.Part(a, "HeadTrigger"));
            Vector3 before = a.EntityPos;
            Engine.Step();
            int cite = (3 - 1) * eat * 1;
            Assert.Equal(20 + cite, a.Score);
            Assert.Equal(100 - cite, b.Score);
            Assert.Equal(0, b.KillCount);
            // The push stops a's movement. After BackTime plus a margin it moves again,
            // BackDistance further along +x than before the step.
            Assert.False(a.isMove);
            Engine.Run(a.config.BackTime + 0.1f);
            Assert.True(a.isMove);
            Assert.Equal(before.x + a.config.BackDistance, a.EntityPos.x, 3);
        }

        [Fact]
        public void TheHudShowsRanksScoresTagsAndTheClock()
        {
            Match.Start();
            const string Hud = "UIRoot/FightWindow/";
            // The clock reads 02:00 before any frame of the match runs.
            Assert.Equal("02:00", World.Find<Text>(Hud + "Time/TimeText").text);
            Match.Still();
            Fish player = Match.Player;
            Match.SetScore(player, 200);
            Engine.Step();

            // 200 points beats every monster's starting 10 to 99, so rank 1 shows the player in
            // #FFB800.
            Assert.Equal("<color=#FFB800>" + player.Name + "</color>", World.Find<Text>(Hud + "Right/Bg/Rank_1/Name").text);
            Assert.Equal("<color=#FFB800>200</color>", World.Find<Text>(Hud + "Right/Bg/Rank_1/Score").text);
            // Ranks 2 to 10 are stripped of their white colour tags and parsed; they must already
            // be in descending order.
            var shown = Enumerable.Range(2, 9).Select(i => World.Find<Text>(Hud + "Right/Bg/Rank_" + i + "/Score").text)
                .Select(t => int.Parse(t.Replace("<color=#FFFFFF>", "").Replace("</color>", ""))).ToList();
            Assert.Equal(shown.OrderByDescending(s => s), shown);

            // Only the call with the default argument adds a kill: 200 + 10 + 2 = 212 points, with
            // a kill count of 1.
            player.UpdateScore(10);
            player.UpdateScore(2, false);
            Assert.Equal("212", World.Find<Text>(Hud + "Left/Score/ScoreText").text);
            Assert.Equal("1", World.Find<Text>(Hud + "Left/KillNum/KillText").text);
            Assert.Equal("4", World.Find<Text>(Hud + "Level/Text").text);
            // At level 4 the slider shows (212 - 150) / 100 = 0.62.
            Assert.Equal((212 - 150) / 100f, World.Find<Slider>(Hud + "Level/Slider").value, 3);
            // Each score change spawns an AtkNum popup showing its amount, in call order; they are
            // gone by 2.1 s.
            Assert.Equal(new[] { "10", "2" }, GameObject.Find("UIRoot/FightWindow").GetComponentsInChildren<Text>().Where(t => t.transform.parent.name == "AtkNum(Clone)").Select(t => t.text));
            Engine.Run(2.1f);
            Assert.Null(GameObject.Find(Hud + "AtkNum(Clone)"));

            Fish monster = Match.Monsters[0];
            Match.Place(monster, 1, 1, 0);
            Engine.Step();
            // Every monster has exactly one score tag.
            var tags = GameObject.Find("UIRoot/FightWindow").GetComponentsInChildren<Text>().Where(t => t.name == "FishScore(Clone)").ToList();
            Assert.Equal(Match.Monsters.Count, tags.Count);
            Canvas canvas = MonoSingleton<WindowManager>.Instance.RootCanvas;
            // Maps the monster's position through the main camera to the screen, then through the
            // UI camera back to world space. Its tag sits exactly there, 1 unit higher.
            Vector3 ui = canvas.worldCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(monster.EntityPos));
            Text tag = tags.Single(t => Mathf.Abs(t.rectTransform.position.x - ui.x) < 1e-3f && Mathf.Abs(t.rectTransform.position.y - (ui.y + 1)) < 1e-3f);
            Assert.Equal(monster.Score.ToString(), tag.text);

            Text clock = World.Find<Text>(Hud + "Time/TimeText");
            string shownAt = clock.text;
            World.WaitFor(() => clock.text != shownAt, 2, "a tick");
            // Turns "mm:ss" into seconds, so "01:58" gives 118.
            int left = int.Parse(clock.text.Substring(0, 2)) * 60 + int.Parse(clock.text.Substring(3));
            Assert.True(left < 120);
            Engine.Run(1.1f);
            // One more second later, the clock shows left - 1 in FightWindow's own format.
            Assert.Equal(World.Find<FightWindow>("UIRoot/FightWindow").GetStringFormatTime(left - 1), clock.text);
            Assert.Equal("01:05", World.Find<FightWindow>("UIRoot/FightWindow").GetStringFormatTime(65));
        }

        [Fact]
        public void DroppingFromLevelThreeOffersARebirthThatOnlyAPaidOrderGives()
        {
            Match.Start();
            Match.Still();
            Fish player = Match.Player;
            // Dropping from 100 to 40 points leaves level three. The prompt shows text 301, input
            // is switched off, and the head collider is off.
            Match.SetScore(player, 100);
            player.UpdateScore(-60);
            Assert.Equal(World.Find<Text>("UIRoot/PopWindow/Content").text, Localization.GetText(301));
            Assert.False(MonoSingleton<GameInput>.Instance.enabled);
            Assert.False(player.HeadCapsuleCollider.enabled);
            // Kept so the test can show that the clock is held while the prompt is open.
            string clock = World.Find<Text>("UIRoot/FightWindow/Time/TimeText").text;

            // OK without payment records exactly one order: price "2.00", item id equal to the
            // player's EntityID. The prompt stays open and the clock does not move.
            World.Press(KeyCode.JoystickButton0);
            Engine.Run(2);
            var order = System.Text.Json.JsonDocument.Parse(TVStore.Orders.Single()).RootElement;
            Assert.Equal("2.00", order.GetProperty("ShopPrice").GetString());
            Assert.Equal((int)player.EntityID, order.GetProperty("ShopItemID").GetInt32());
            Assert.NotNull(GameObject.Find("UIRoot/PopWindow"));
            Assert.Equal(clock, World.Find<Text>("UIRoot/FightWindow/Time/TimeText").text);

            // With the order paid, OK closes the prompt, restores input and the collider, and
            // places the player at x from -5 to -2.8. The clock runs again.
            TVStore.Paid = true;
            World.Press(KeyCode.JoystickButton0);
            Engine.Step();
            Assert.Null(GameObject.Find("UIRoot/PopWindow"));
            Assert.True(MonoSingleton<GameInput>.Instance.enabled);
            Assert.True(player.HeadCapsuleCollider.enabled);
            Assert.InRange(player.EntityPos.x, -5f, -2.8f);
            Engine.Run(2);
            Assert.NotEqual(clock, World.Find<Text>("UIRoot/FightWindow/Time/TimeText").text);
        }

        [Fact]
        public void TimeUpSettlesTheRankAndItsFragment()
        {
            Match.Start();
            // Each fragment count is set one short of its Num, so a single drop completes it.
            foreach (FishDebrisConfig debris in ConfigPool.GetPool<FishDebrisConfig>().Values)
                MonoSingleton<FishDebrisManager>.Instance.UpdateNum(debris.id, debris.Num - 1);
            // 5000 points puts the player first at settlement.
            Match.SetScore(Match.Player, 5000);
            // Waits up to the match length plus 10 s for the last second to show.
            World.WaitFor(() => World.Find<Text>("UIRoot/FightWindow/Time/TimeText").text == "00:01", ConfigPool.GetConfig<GlobalConfig>(1).Time + 10, "the last second");
            Assert.Null(GameObject.Find("UIRoot/SettlementWindow"));
            // Rigged only while the settlement opens, to cover the draw made there.
            Match.Rig(0.1);
            try
            {
                World.WaitFor(() => GameObject.Find("UIRoot/SettlementWindow") != null, 2, "the settlement");
            }
            finally
            {
                Match.Unrig();
            }
            const string Win = "UIRoot/SettlementWindow/";
            Assert.NotNull(GameObject.Find(Win + "First"));
            Assert.Null(GameObject.Find(Win + "Other"));
            // Fragment 102 shows as complete, "3/3", with a full slider.
            Assert.Equal(Localization.GetText(102), World.Find<Text>(Win + "Bg/NameBG/Name").text);
            Assert.Equal("3/3", World.Find<Text>(Win + "Bg/Text").text);
            Assert.Equal(1f, World.Find<Slider>(Win + "Bg/Slider").value);
            // Completing it gives fish 2 (Have = 1) and writes it as JSON to FishFile.txt in the
            // save folder.
            Assert.Equal(1, MonoSingleton<EntityManager>.Instance.GetFish(2).Have);
            Assert.Contains("{\"ID\":2,\"Have\":1}", File.ReadAllText(Path.Combine(World.SaveFolder, "FishFile.txt")));
            // Fish02's model is shown and the player's entity object is gone.
            Assert.NotNull(GameObject.Find("Fish02(Clone)"));
            Assert.DoesNotContain(Engine.RootObjects, o => o.name == Match.Player.Name + Match.Player.EntityID);
            Assert.False(MonoSingleton<GameInput>.Instance.enabled);

            // OK returns to Main; Down then Right brings up that fish's unlock text there.
            World.Press(KeyCode.JoystickButton0);
            World.WaitFor(() => Levels.CurrentSceneId == "Main", 10, "the main scene");
            Engine.Run(1);
            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.RightArrow);
            Assert.Equal(Localization.GetText(102), World.Find<Text>("UIRoot/MainWindow/FishModel/UnLock/Text").text);
        }

        [Fact]
        public void AnOtherRankDropsNothing()
        {
            Match.Start();
            // 1 point against 300 for every monster keeps the player off first place.
            Match.SetScore(Match.Player, 1);
            foreach (Fish m in Match.Monsters)
                Match.SetScore(m, 300);
            // Opens the settlement directly, without waiting for time up.
            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.SettlementWindow);
            Assert.NotNull(GameObject.Find("UIRoot/SettlementWindow/Other"));
            Assert.Null(GameObject.Find("UIRoot/SettlementWindow/Bg"));
            // No fragment count rises from zero at this rank.
            Assert.All(ConfigPool.GetPool<FishDebrisConfig>().Keys, id => Assert.Equal(0, MonoSingleton<FishDebrisManager>.Instance.GetDebrisNumToID(id)));
        }
    }
}
