/*
 * Checks the reusable UI and effect components outside a match. Each test writes a small prefab as
 * text into Resources/Tests through Spawn, instantiates it, and drives it with pointer events,
 * engine steps or direct calls. The constructor stops any running world and points
 * persistentDataPath at World.Persistent, so no game scene is involved. PageProbe, Slot and Glyphs
 * are minimal subclasses: they count lifecycle calls or fix a glyph size, so the tests can see
 * what the base classes do.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaltaLia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Valmevia.Tests
{
    internal class PageProbe : WindowPage
    {
        /// <summary>
        /// Counts how often the base WindowPage calls each hook.
        /// </summary>
        public int inits, opens, closes;
        protected override void OnInit() { inits++; }
        protected override void OnOpen(params object[] args) { opens++; }
        protected override void OnClose() { closes++; }
    }

    public class Slot : WindowItem
    {
        /// <summary>
        /// Lets a test see how many times Init runs OnInit.
        /// </summary>
        public int inits;
        protected override void OnInit() { inits++; }
    }

    public class Glyphs : FontSprite
    {
        /// <summary>
        /// Every glyph cell is 2 by 1 pixels, matching the rects of the test mappings.
        /// </summary>
        public Glyphs() { size = new Vector2(2, 1); }
    }

    /// <summary>The reusable UI and effect parts, each in a small prefab of its test, as a prefab author would place them.</summary>
    public class PartsTests
    {
        public PartsTests()
        {
            // Stops the world left by earlier tests before any prefab is spawned.
            World.Stop();
            Application.persistentDataPath = World.Persistent;
        }

        static GameObject Spawn(string name, string prefab)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", "Tests");
            Directory.CreateDirectory(dir);
            // Overwrites any prefab already written under the same name, then loads it and returns
            // an instance, not the asset.
            File.WriteAllText(Path.Combine(dir, name + ".prefab"), prefab);
            return Object.Instantiate(Resources.Load<GameObject>("Tests/" + name));
        }

        [Fact]
        public void ScrollLoopLaysOutRecyclesWhileDraggedAndPages()
        {
            // A 300 by 100 horizontal-only viewport over 100 by 100 cells, with a data total of 7
            // and five item children.
            GameObject scroll = Spawn("Scroll",
                "Scroll: RectTransform(sizeDelta=(300,100)) ScrollRect(content=@Scroll/Content, vertical=false)\n" +
                "  Content: RectTransform ScrollLoop(cellX=100, cellY=100, dataTotal=7)\n" +
                string.Concat(Enumerable.Range(0, 5).Select(i => "    I" + i + ": RectTransform\n")));
            Transform content = scroll.transform.Find("Content");
            var loop = content.GetComponent<ScrollLoop>();
            var updates = new List<int[]>();
            // Records (index, realIndex) for every item refresh.
            loop.initItemData = (item, index, realIndex) => updates.Add(new[] { index, realIndex });
            Engine.Step();

            Assert.Equal(Enumerable.Range(0, 5).Select(i => new[] { i, i }), updates);
            // On first layout each item shows its own index; I1 sits at the centre of cell 1, at x
            // = 1 * 100 + 50.
            Assert.Equal(new Vector3(150, -50, 0), content.Find("I1").localPosition);
            Assert.Equal(new Vector2(550, 100), content.GetComponent<RectTransform>().sizeDelta);

            updates.Clear();
            // A 400 pixel drag to the left recycles one item: I0 takes real index 5 at x = 5 * 100
            // + 50 = 550. After 0.6 s the content settles at -100.
            Pointer.Drag(content.gameObject, new Vector2(-400, 0));
            Assert.Equal(new[] { 0, 5 }, updates.Single());
            Assert.Equal(550f, content.Find("I0").localPosition.x);
            Assert.False(content.Find("I1").gameObject.activeSelf);
            Assert.True(content.Find("I2").gameObject.activeSelf);
            Engine.Run(0.6f);
            Assert.Equal(-100f, content.localPosition.x, 3);

            // The prefab's total of 7 lets a seventh item come in; dragged back past the start, only indexes from 0 come.
            updates.Clear();
            Pointer.Drag(content.gameObject, new Vector2(-400, 0));
            // The second leftward drag brings in real index 6, the seventh and last item.
            Assert.Equal(new[] { 1, 6 }, updates.Single());
            Engine.Run(0.6f);
            updates.Clear();
            Pointer.Drag(content.gameObject, new Vector2(500, 0));
            // Dragging 500 to the right refreshes only real indexes 0 and 1; nothing below 0 is
            // produced.
            Assert.Equal(new[] { new[] { 0, 0 }, new[] { 1, 1 } }, updates);

            // Laid out again, it still moves each item once a scroll.
            loop.SetDataTotal(20);
            // With 20 items laid out again, a 1000 pixel drag refreshes each of the five items
            // once, mapping index i to real index i + 5.
            loop.RePosition();
            updates.Clear();
            Pointer.Drag(content.gameObject, new Vector2(-1000, 0));
            Assert.Equal(Enumerable.Range(0, 5).Select(i => new[] { i, i + 5 }), updates);
        }

        [Fact]
        public void TabClicksAndSwitchToChangeThePage()
        {
            GameObject root = Spawn("Tabs",
                "Tabs: RectTransform Tab(tabAndPage=[(tab=@Tabs/T1, page=@Tabs/P1); (tab=@Tabs/T2, page=@Tabs/P2)])\n" +
                "  T1: RectTransform Image\n  T2: RectTransform Image\n  P1: RectTransform\n  P2: RectTransform PageProbe\n");
            var tab = root.GetComponent<Tab>();
            var selected = new List<int>();
            tab.OnSelect = (page, index) => selected.Add(index);
            // Init shows the first page and hides the second.
            tab.Init();
            GameObject p1 = root.transform.Find("P1").gameObject, p2 = root.transform.Find("P2").gameObject;
            Assert.True(p1.activeSelf);
            Assert.False(p2.activeSelf);

            Pointer.Click(root.transform.Find("T2").gameObject);
            Assert.Equal(1, tab.CurTabIndex);
            Assert.Same(p2, tab.CurPage);
            Assert.False(p1.activeSelf);
            var probe = p2.GetComponent<PageProbe>();
            // Opening twice runs OnInit only once but OnOpen each time.
            probe.Open();
            probe.Open();
            Assert.Equal(1, probe.inits);
            Assert.Equal(2, probe.opens);

            // Switching back to T1 hides P2 and runs its OnClose once.
            Pointer.Click(root.transform.Find("T1").gameObject);
            Assert.Equal(0, tab.CurTabIndex);
            Assert.False(p2.activeSelf);
            Assert.Equal(1, probe.closes);
            Assert.False(probe.Active);

            tab.SwitchTo(1);
            Assert.True(p2.activeSelf);
            selected.Clear();
            // Selecting the tab that is already current still calls OnSelect.
            tab.SwitchTo(1);
            Assert.Equal(new[] { 1 }, selected);
            // An index past the tab count leaves the current tab unchanged.
            tab.SwitchTo(5);
            Assert.Equal(1, tab.CurTabIndex);
        }

        [Fact]
        public void SpriteManagerLoadsAtlasesFromUIRes()
        {
            string icons = Path.Combine(Application.dataPath, "Resources", "Tests", "Icons");
            Directory.CreateDirectory(icons);
            // Empty files are enough for these tests; only the sprite names are checked.
            File.WriteAllText(Path.Combine(icons, "coin.png"), "");
            File.WriteAllText(Path.Combine(icons, "gem.png"), "");
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", "UI", "Res"));
            // An atlas prefab under Resources/UI/Res that lists both icons as Resources paths.
            File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "UI", "Res", "TestIcons.prefab"),
                "TestIcons: SpriteMap(spriteList=[Res:Tests/Icons/coin; Res:Tests/Icons/gem])\n");

            SpriteManager sprites = MonoSingleton<SpriteManager>.Instance;
            Assert.Equal("gem", sprites.GetSprite("TestIcons", "gem").name);
            // An unknown sprite name or an unknown atlas gives null.
            Assert.Null(sprites.GetSprite("TestIcons", "star"));
            Assert.Null(sprites.GetSprite("NoAtlas", "gem"));
            // A loaded atlas lives as a child of SpriteManager, named after the atlas.
            SpriteMap map = sprites.transform.Find("TestIcons").GetComponent<SpriteMap>();
            Assert.Equal(2, map.Count());
            // UnLoad removes the child after a step; the next GetSprite loads the atlas again.
            sprites.UnLoad("TestIcons");
            Engine.Step();
            Assert.Null(sprites.transform.Find("TestIcons"));
            Assert.Equal("coin", sprites.GetSprite("TestIcons", "coin").name);
        }

        [Fact]
        public void PoolsKeepOneObjectANameUntilReleased()
        {
            PoolManager pools = MonoSingleton<PoolManager>.Instance;
            // A pool is created once per name, under PoolManager's transform.
            SpawnPool pool = pools.GetPool("fx");
            Assert.Same(pool, pools.GetPool("fx"));
            Assert.Same(pools.transform, pool.transform.parent);
            GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
            pool.AddGo("a", a);
            // A second object under a name already used is not stored; the first one stays.
            pool.AddGo("a", b);
            pool.AddGo("c", c);
            Assert.Same(a, pool.pools["a"]);
            // Releasing with a delay of 1 s destroys the object only after that time.
            pool.ReleaseGo("a", 1f);
            Engine.Run(0.5f);
            Assert.True(a);
            Engine.Run(0.6f);
            Assert.False(a);
            // Once released, the name takes a new object.
            pool.AddGo("a", b);
            Assert.Same(b, pool.pools["a"]);
            // Releasing the pool destroys its objects and empties its dictionary.
            pools.Release("fx");
            Assert.False(c);
            Assert.Empty(pool.pools);
        }

        [Fact]
        public void TweenedPartsCoolDownAndSlide()
        {
            GameObject slot = Spawn("Slot", "Slot: RectTransform Slot\n  CDMask: RectTransform Image GameObject(active=false)\n");
            var item = slot.GetComponent<Slot>();
            item.Init();
            // A second Init call does not run OnInit again.
            item.Init();
            Assert.Equal(1, item.inits);
            // SetValue(2) starts a two-second cooldown: the mask is half filled at 1 s, and the
            // mask is hidden again by 2.1 s.
            item.SetValue(2);
            Image mask = slot.transform.Find("CDMask").GetComponent<Image>();
            Assert.True(item.coolingDown);
            Assert.True(mask.gameObject.activeSelf);
            Engine.Run(1);
            Assert.Equal(0.5f, mask.fillAmount, 1);
            Engine.Run(1.1f);
            Assert.False(item.coolingDown);
            Assert.False(mask.gameObject.activeSelf);

            GameObject panel = Spawn("Panel", "Panel: RectTransform UIPanelAnimat(animatTime=0.5, endVector3=(100,0), startVector3=(0,0))\n");
            var animat = panel.GetComponent<UIPanelAnimat>();
            bool done = false;
            // Play marks the panel as played, slides it to endVector3 within animatTime, then
            // calls the callback.
            animat.Play(() => done = true);
            Assert.True(animat.Played);
            Engine.Run(0.6f);
            Assert.True(done);
            Assert.Equal(new Vector2(100, 0), panel.GetComponent<RectTransform>().anchoredPosition);
            // Close clears Played and slides the panel back to startVector3.
            animat.Close(null);
            Assert.False(animat.Played);
            Engine.Run(0.6f);
            Assert.Equal(Vector2.zero, panel.GetComponent<RectTransform>().anchoredPosition);
        }

        [Fact]
        public void EffectsEndWithTheirClip()
        {
            GameObject move = Spawn("Move", "Move: Animator MoveEffect\n  Sprite: SpriteRenderer\n");
            // A MoveEffect starts inactive until it is played.
            Assert.False(move.activeSelf);
            var effect = move.GetComponent<MoveEffect>();
            effect.PlayEff(MoveEffectType.Red);
            Assert.True(move.activeSelf);
            // SetLayer sets the child sprite's sortingOrder.
            effect.SetLayer(9);
            Assert.Equal(9, move.GetComponentInChildren<SpriteRenderer>().sortingOrder);
            Assert.Equal("Red", move.GetComponent<Animator>().CurrentState);
            // When the clip ends the effect is deactivated, not destroyed.
            Engine.Run(1.2f);
            Assert.False(move.activeSelf);
            Assert.True(move);

            // With delete set, a FrameEffect destroys itself when its clip ends.
            GameObject frame = Spawn("Frame", "Frame: Animator FrameEffect(delete=true)\n");
            Assert.True(frame.activeSelf);
            Engine.Run(1.2f);
            Assert.False(frame);

            // UIArtEffect sets its child sprite's sortingOrder to 60 and destroys itself between
            // 0.5 s and 1.2 s.
            GameObject art = Spawn("Art", "Art: UIArtEffect\n  Clip: Animator SpriteRenderer\n");
            Assert.Equal(60, art.GetComponentInChildren<SpriteRenderer>().sortingOrder);
            Engine.Run(0.5f);
            Assert.True(art);
            Engine.Run(0.7f);
            Assert.False(art);
        }

        [Fact]
        public void SmallPartsDoWhatTheySay()
        {
            GameObject root = Spawn("Small",
                "Small: RectTransform Canvas\n" +
                "  Bar: RectTransform SliderBar(backGround=@Small/Bar/Bg, fillImage=@Small/Bar/Fill, maxValue=10, fillMaxValue=200)\n" +
                "    Bg: RectTransform Image\n    Fill: RectTransform(sizeDelta=(0,20)) Image\n" +
                "  List: RectTransform\n    Item: RectTransform(localScale=(2,2,2)) Image\n" +
                "  Font: RectTransform Image Glyphs\n" +
                "  Offset: UIPosOffset\n  Rock: Obstacle\n  Hero: Actor\n  Box: RectTransform UIPanel\n");

            var bar = root.transform.Find("Bar").GetComponent<SliderBar>();
            RectTransform fill = root.transform.Find("Bar/Fill").GetComponent<RectTransform>();
            // Fill width is value / maxValue * fillMaxValue: 5 / 10 * 200 = 100. A value of 11,
            // above maxValue, leaves the width at 100.
            bar.SetValue(5);
            Assert.Equal(new Vector2(100, 20), fill.sizeDelta);
            bar.SetValue(11);
            Assert.Equal(new Vector2(100, 20), fill.sizeDelta);

            Transform list = root.transform.Find("List");
            // Copies the first child until three are present, keeping its scale of 2; asking for
            // one removes the extras at once.
            UITools.CopyFixNumChild(list, 3);
            Assert.Equal(3, list.childCount);
            Assert.Equal(new Vector3(2, 2, 2), list.GetChild(2).localScale);
            UITools.CopyFixNumChild(list, 1);
            Assert.Equal(1, list.childCount);
            Image image = list.GetChild(0).GetComponent<Image>();
            // FindInParents walks up to the root's Canvas and returns null when no parent has the
            // component.
            Assert.Same(root.GetComponent<Canvas>(), UITools.FindInParents<Canvas>(image.gameObject));
            Assert.Null(UITools.FindInParents<Camera>(image.gameObject));
            // Greying swaps in a material named "Grey"; removing it leaves no material.
            UITools.SetImageGrey(image);
            Assert.Equal("Grey", image.material.name);
            UITools.RemoveImageGrey(image);
            Assert.Null(image.material);

            var font = root.transform.Find("Font").GetComponent<Glyphs>();
            font.source = new Texture2D(4, 1);
            Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
            // The left half is red, for 'a', and the right half is blue, for 'b', so "ba" builds a
            // 4 pixel texture that runs blue, blue, red, red.
            font.source.SetPixels(0, 0, 4, 1, new[] { red, red, blue, blue });
            font.mappings = new[] { new FontSprite.Mapping { code = 'a', rect = new Rect(0, 0, 2, 1) }, new FontSprite.Mapping { code = 'b', rect = new Rect(2, 0, 2, 1) } };
            font.Text = "ba";
            Texture2D glyphs = font.GetComponent<Image>().sprite.texture;
            Assert.Equal(4, glyphs.width);
            Assert.Equal(new[] { blue, blue, red, red }, glyphs.GetPixels(0, 0, 4, 1));
            Sprite shown = font.GetComponent<Image>().sprite;
            // Changing the text destroys the earlier sprite and texture after a step.
            font.Text = "a";
            Engine.Step();
            Assert.False(shown);
            Assert.False(glyphs);

            var select = new SelectItem();
            // Buttons are keyed by the GameObject's name.
            select.AddSelect(image.rectTransform, () => { });
            Assert.True(select.btnOnclick.ContainsKey(image.name));

            // UIPosOffset moves its object to (500, 500, 0) as soon as it is spawned.
            Assert.Equal(new Vector3(500, 500, 0), root.transform.Find("Offset").localPosition);
            var rock = root.transform.Find("Rock").GetComponent<Obstacle>();
            // SetXY reparents the object and sets its world position.
            rock.SetXY(1, 2, list);
            Assert.Same(list, rock.transform.parent);
            Assert.Equal(new Vector3(1, 2, 0), rock.transform.position);
            Assert.True(root.transform.Find("Hero").GetComponent<Actor>().Move(1, 2));
            var box = root.transform.Find("Box").GetComponent<UIPanel>();
            // Close and Open switch the panel's GameObject off and on.
            box.Close();
            Assert.False(box.gameObject.activeSelf);
            box.Open();
            Assert.True(box.gameObject.activeSelf);
        }
    }
}
