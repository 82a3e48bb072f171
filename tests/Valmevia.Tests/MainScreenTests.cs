/*
 * Drives the main window with key presses and pointer clicks and checks what it shows: browsing
 * the fish roster, the selection frame moving between rows, choosing owned effects, buying locked
 * fish and effects, and starting a match. StartAtMain starts the world and waits until the main
 * window exists and the fade panel clone is gone. Purchases appear as JSON entries in
 * TVStore.Orders; once TVStore.Paid is set, repeating the same input unlocks the item and writes
 * it to the save files under World.SaveFolder. Pointer clicks are followed by Engine.Step or
 * Engine.Run before their results are checked.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Valmevia.Tests
{
    public class MainScreenTests
    {
        const string Main = "UIRoot/MainWindow/";

        static void StartAtMain()
        {
            World.Start();
            // Waiting for the fade panel clone to disappear as well keeps input from arriving
            // while it is still up.
            World.WaitFor(() => GameObject.Find("UIRoot/MainWindow") != null && GameObject.Find("UIRoot/FadePanel(Clone)") == null, 6, "the main window");
        }

        static bool Shown(string path) { return GameObject.Find(Main + path) != null; }
        static string Text(string path) { return World.Find<Text>(Main + path).text; }

        [Fact]
        public void ArrowsAndClicksBrowseTheRosterBetweenItsEnds()
        {
            StartAtMain();
            // Sets the debris counter before browsing; the roster later shows 0/3 for the second
            // fish and 2/5 for the third.
            MonoSingleton<FishDebrisManager>.Instance.UpdateNum(2, 2);

            // With no row focused, the right arrow leaves the first fish shown; once Down focuses
            // the fish row, it moves on to the second fish.
            World.Press(KeyCode.RightArrow);
            Assert.NotNull(GameObject.Find("Fish01(Clone)"));

            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.RightArrow);
            Assert.Null(GameObject.Find("Fish01(Clone)"));
            Assert.NotNull(GameObject.Find("Fish02(Clone)"));
            // The second fish is not owned, so Lock shows, and the fill is hidden while progress
            // is 0.
            Assert.True(Shown("FishModel/Lock"));
            Assert.False(Shown("FishModel/UnLock"));
            Assert.True(World.Find<Image>(Main + "FishModel/Image").enabled);
            Assert.Equal("0/3", Text("FishModel/Exp/Num"));
            Assert.False(Shown("FishModel/Exp/Fill Area"));

            Pointer.Click(GameObject.Find(Main + "RightArrow"));
            Engine.Step();
            Assert.NotNull(GameObject.Find("Fish03(Clone)"));
            Assert.Equal("2/5", Text("FishModel/Exp/Num"));
            Assert.True(Shown("FishModel/Exp/Fill Area"));
            // 2 of 5 gives a slider value of 0.4.
            Assert.Equal(0.4f, World.Find<Slider>(Main + "FishModel/Exp").value, 3);

            for (int i = 0; i < 4; i++)
                World.Press(KeyCode.RightArrow);
            Assert.NotNull(GameObject.Find("Fish05(Clone)"));
            Assert.Single(Engine.RootObjects, o => o.name.StartsWith("Fish0"));

            for (int i = 0; i < 5; i++)
                Pointer.Click(GameObject.Find(Main + "LeftArrow"));
            Engine.Step();
            Assert.NotNull(GameObject.Find("Fish01(Clone)"));
            Assert.True(Shown("FishModel/UnLock"));
            Assert.Equal(Localization.GetText(101), Text("FishModel/UnLock/Text"));
        }

        [Fact]
        public void TheFrameMovesOverRowsAndSlotsButNotToStartForALockedFish()
        {
            StartAtMain();
            Image frame = World.Find<Image>(Main + "SelectItem(Clone)");
            // The frame stays hidden until a row has focus; on the fish row it takes that row's
            // position and grows by 35 in each dimension.
            Assert.False(frame.enabled);

            World.Press(KeyCode.DownArrow);
            RectTransform fishRow = World.Find<RectTransform>(Main + "FishModel");
            Assert.True(frame.enabled);
            Assert.Equal(fishRow.position, frame.rectTransform.position);
            Assert.Equal(fishRow.sizeDelta + new Vector2(35, 35), frame.rectTransform.sizeDelta);

            World.Press(KeyCode.DownArrow);
            // The second Down moves to the effect panel and Right to the second slot; only the
            // focused slot shows its Text.
            World.Press(KeyCode.RightArrow);
            RectTransform slot2 = World.Find<RectTransform>(Main + "EffectPanel/Effect_2");
            Assert.Equal(slot2.position, frame.rectTransform.position);
            Assert.True(World.Find<Text>(Main + "EffectPanel/Effect_2/Text").enabled);
            Assert.True(World.Find<Image>(Main + "EffectPanel/Effect_2/BuyImg").enabled);
            Assert.False(World.Find<Text>(Main + "EffectPanel/Effect_1/Text").enabled);

            World.Press(KeyCode.DownArrow);
            // Down from the effect panel reaches StartGame.
            Assert.Equal(World.Find<RectTransform>(Main + "StartGame").position, frame.rectTransform.position);

            // Back on the fish row with the locked second fish shown, two Downs leave the frame on
            // the first effect slot instead of StartGame.
            World.Press(KeyCode.UpArrow);
            World.Press(KeyCode.UpArrow);
            World.Press(KeyCode.RightArrow);
            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.DownArrow);
            Assert.Equal(World.Find<RectTransform>(Main + "EffectPanel/Effect_1").position, frame.rectTransform.position);
        }

        [Fact]
        public void OkOrAClickOnAnOwnedEffectSelectsAndPreviewsIt()
        {
            StartAtMain();
            // Index 2 is the third effect; marking it owned makes a click select it instead of
            // ordering it.
            MonoSingleton<EffectManager>.Instance.GetEffects()[2].unLock = 1;

            Pointer.Click(GameObject.Find(Main + "EffectPanel/Effect_3"));
            Engine.Step();
            // Only the chosen slot shows xuanzhong, and the preview under FishModel/EffectPos
            // swaps UIEffect01 for UIEffect03.
            Assert.True(World.Find<Image>(Main + "EffectPanel/Effect_3/xuanzhong").enabled);
            Assert.False(World.Find<Image>(Main + "EffectPanel/Effect_1/xuanzhong").enabled);
            Assert.NotNull(GameObject.Find(Main + "FishModel/EffectPos/UIEffect03(Clone)"));
            Assert.Null(GameObject.Find(Main + "FishModel/EffectPos/UIEffect01(Clone)"));

            // Two Downs reach the first effect slot, and JoystickButton0 acts as OK there, moving
            // selection and preview back to effect 1 without placing an order.
            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.JoystickButton0);
            Assert.True(World.Find<Image>(Main + "EffectPanel/Effect_1/xuanzhong").enabled);
            Assert.NotNull(GameObject.Find(Main + "FishModel/EffectPos/UIEffect01(Clone)"));
            Assert.Empty(TVStore.Orders);
        }

        [Fact]
        public void BuyingALockedFishOrdersFromTheStoreAndUnlocksOnlyWhenPaid()
        {
            StartAtMain();
            // Down and Right bring up the locked second fish, and OK orders it.
            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.RightArrow);
            World.Press(KeyCode.JoystickButton0);
            Engine.Run(1);

            Assert.Single(TVStore.Orders);
            // The order carries ShopType "1" here ("2" for the effect order below), the item ID,
            // the 6.00 price from FishConfig and the localized name.
            var order = System.Text.Json.JsonDocument.Parse(TVStore.Orders[0]).RootElement;
            Assert.Equal("1", order.GetProperty("ShopType").GetString());
            Assert.Equal(2, order.GetProperty("ShopItemID").GetInt32());
            Assert.Equal("6.00", order.GetProperty("ShopPrice").GetString());
            Assert.Equal(Localization.GetText(102), order.GetProperty("ShopName").GetString());
            Assert.False(string.IsNullOrEmpty(order.GetProperty("ShopID").GetString()));
            // Until payment the fish stays unowned and locked.
            Assert.Equal(0, MonoSingleton<EntityManager>.Instance.GetFish(2).Have);
            Assert.True(Shown("FishModel/Lock"));

            // With Paid set, pressing OK again sets Have to 1, removes the lock and writes
            // {"ID":2,"Have":1} to FishFile.txt.
            TVStore.Paid = true;
            World.Press(KeyCode.JoystickButton0);
            Engine.Step();
            Assert.Equal(1, MonoSingleton<EntityManager>.Instance.GetFish(2).Have);
            Assert.False(Shown("FishModel/Lock"));
            Assert.Equal(Localization.GetText(102), Text("FishModel/UnLock/Text"));
            Assert.Contains("{\"ID\":2,\"Have\":1}", File.ReadAllText(Path.Combine(World.SaveFolder, "FishFile.txt")));
        }

        [Fact]
        public void BuyingALockedEffectUnlocksItsSlotWhenPaid()
        {
            StartAtMain();
            Pointer.Click(GameObject.Find(Main + "EffectPanel/Effect_4"));
            Engine.Run(1);
            // Clicking a locked slot places a single order with the slot's ID 4.
            var order = System.Text.Json.JsonDocument.Parse(TVStore.Orders.Single()).RootElement;
            Assert.Equal("2", order.GetProperty("ShopType").GetString());
            Assert.Equal(4, order.GetProperty("ShopItemID").GetInt32());
            Assert.True(World.Find<Image>(Main + "EffectPanel/Effect_4/Lock").enabled);

            TVStore.Paid = true;
            Pointer.Click(GameObject.Find(Main + "EffectPanel/Effect_4"));
            Engine.Step();
            Engine.Step();
            Assert.Equal(1, MonoSingleton<EffectManager>.Instance.GeEffect(4).unLock);
            Assert.False(World.Find<Image>(Main + "EffectPanel/Effect_4/Lock").enabled);
            // The effect save records the unlock under a Lock key in EffectFile.txt.
            Assert.Contains("{\"ID\":4,\"Lock\":1}", File.ReadAllText(Path.Combine(World.SaveFolder, "EffectFile.txt")));
        }

        [Fact]
        public void StartMakesTheShownFishTheMainEntityAndLoadsTheMatch()
        {
            StartAtMain();
            // Owning the second effect lets the click select it, so the started fish carries
            // effectID 2.
            MonoSingleton<EffectManager>.Instance.GetEffects()[1].unLock = 1;
            Pointer.Click(GameObject.Find(Main + "EffectPanel/Effect_2"));
            // Three Downs move focus to the fish row, the effect panel and then StartGame, where
            // OK starts the match.
            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.DownArrow);
            World.Press(KeyCode.JoystickButton0);

            // The main entity is the shown fish with ID 1, and its menu model Fish01 is removed
            // before the match loads.
            var fish = (Fish)MonoSingleton<EntityManager>.Instance.GetMainEntity();
            Assert.Equal(1u, fish.EntityID);
            Assert.Equal(2, fish.effectID);
            Assert.Null(GameObject.Find("Fish01(Clone)"));
            // The match passes through the Loading scene before the Fish scene and its fight
            // window appear.
            World.WaitFor(() => MonoSingleton<LevelManager>.Instance.CurrentSceneId == "Loading", 3, "the loading scene");
            World.WaitFor(() => GameObject.Find("UIRoot/FightWindow") != null, 10, "the fight window");
            Assert.Equal("Fish", MonoSingleton<LevelManager>.Instance.CurrentSceneId);
        }
    }
}
