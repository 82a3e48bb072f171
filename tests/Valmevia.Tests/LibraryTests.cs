/*
 * Exercises the helper layer outside the game flow. It covers CSVReader tables with zero, one or
 * two key columns, along with their typed getters and write-back. It also covers the Utilities
 * string, array, shuffle, copy and raycast helpers, PathHelper with the string extensions, and
 * file, resource, save and settings access. The constructor stops any running world and points
 * persistentDataPath at World.Persistent, so facts work on files under that folder and under
 * Resources/Tests in dataPath. Where a reader needs a path, facts write their data to disk and
 * read it back to check that values survive the round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace Valmevia.Tests
{
    /// <summary>
    /// A serializable type with a nested reference, used to check that Utilities.Copy makes new
    /// nested objects instead of sharing them.
    /// </summary>
    [Serializable]
    public class Bag
    {
        public List<int> items = new List<int>();
        public Bag inner;
    }

    /// <summary>
    /// The values match the integers stored in the Mood column, so conversion can be checked both
    /// by name and by number.
    /// </summary>
    public enum Mood { Calm = 0, Angry = 1 }

    public class LibraryTests
    {
        static readonly string NL = PathHelper.NewLine;

        public LibraryTests()
        {
            // Stops any world left by an earlier fact before persistentDataPath is reset.
            World.Stop();
            Application.persistentDataPath = World.Persistent;
            // ReadResources looks under Resources in dataPath, so this folder must exist before
            // tables are written into it.
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", "Tests"));
        }

        static string Table(params string[] lines) { return string.Join(NL, lines); }

        [Fact]
        public void CsvTablesWithNoOneOrTwoKeys()
        {
            string path = Path.Combine(World.Persistent, "pairs.txt");
            Directory.CreateDirectory(World.Persistent);
            // Two primary markers make a double-key table; A and B repeat, but each pair (1,x),
            // (1,y), (2,x) is unique, and a row is found by a KeyValuePair of both values.
            File.WriteAllLines(path, new[] { "A,B,Score", "int,string,int", "primary,primary,", "1,x,10", "1,y,20", "2,x,30" });
            CSVReader pairs = CSVReader.Read(path);
            Assert.Equal(PrimaryKeyType.DoublePrimaryKey, pairs.PrimaryType);
            Assert.Equal(new[] { "A", "B" }, pairs.PrimaryKeys);
            Assert.Equal(20, pairs.GetValueByField<int>("Score", pairs.GetRowByPrimaryKey(new KeyValuePair<object, object>(1, "y"))));
            // A single key does not match a double-key table, so looking up 1 alone returns null.
            Assert.Null(pairs.GetRowByPrimaryKey(1));
            Assert.Equal(2, pairs.GetRowsByField("B", "x").Count);

            // A primary line holding only a comma gives a table with no key, so lookups go by
            // field value.
            File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "Tests", "plain.txt"), Table("Name,Kind", "string,string", ",", "a,fish", "b,food", "c,fish"));
            CSVReader plain = CSVReader.ReadResources("Tests/plain");
            Assert.Equal(PrimaryKeyType.NoPrimaryKey, plain.PrimaryType);
            Assert.Equal("b", plain.GetValueByField<string>("Name", plain.GetRowByField("Kind", "food")));
            // GetRowsByField keeps file order, so the two fish rows come back as a then c.
            Assert.Equal(new[] { "a", "c" }, plain.GetRowsByField("Kind", "fish").Select(r => (string)r[0]));
            Assert.Null(plain.GetRowByField("Missing", "x"));
            // Without a key, the first argument acts as a zero-based row index: 2 is row c, so two
            // rows end up as food, and 3 is past the last row, so the call fails.
            Assert.True(plain.SetValueByField(2, "Kind", "food"));
            Assert.False(plain.SetValueByField(3, "Kind", "food"));
            Assert.Equal(2, plain.GetRowsByField("Kind", "food").Count);
            string saved = Path.Combine(World.Persistent, "plain.txt");
            // Reading the written file again shows the change survived.
            Assert.True(plain.Write(saved));
            Assert.Equal(2, CSVReader.Read(saved).GetRowsByField("Kind", "food").Count);
            // A missing resource gives null rather than an empty table.
            Assert.Null(CSVReader.ReadResources("Tests/none"));
        }

        [Fact]
        public void CsvSetsGetsTypedCellsAndWritesBackWhatItReads()
        {
            // Vector, quaternion, colour and rect columns are stored as float[] with ';' between
            // components; the Path cell is a float[][] with three rows.
            CSVReader reader = CSVReader.ReadContent(Table(
                "ID,Pos,Turn,Tint,Area,Mood,Path",
                "int,float[],float[],float[],float[],int,float[][]",
                "primary,,,,,,",
                "1,1;2;3,0;0;0;1,1;0;0;0.5,0;0;4;2,1,0;0&1;1;1&2;2"), "typed");
            object[] row = reader.GetRow(1);
            // Pos has three items, so the Vector3 getter reads it, while asking for a Vector2
            // returns the supplied default (9,9) instead of cutting it short.
            Assert.Equal(new Vector3(1, 2, 3), reader.GetVectorByField("Pos", row, Vector3.zero));
            Assert.Equal(new Vector2(9, 9), reader.GetVectorByField("Pos", row, new Vector2(9, 9)));
            // Four items fill a Quaternion as x,y,z,w, a Color as r,g,b,a and a Rect as
            // x,y,width,height, so 1, 0.5 and 4 are the values read here.
            Assert.Equal(1f, reader.GetQuatByField("Turn", row, default(Quaternion)).w);
            Assert.Equal(0.5f, reader.GetColorByField("Tint", row, default(Color)).a);
            Assert.Equal(4f, reader.GetRectByField("Area", row, default(Rect)).width);
            Assert.Equal(Mood.Angry, reader.GetEnumByField<int, Mood>("Mood", row, Mood.Calm));
            // The Path rows have 2, 3 and 2 items; the Vec2 list keeps only the two-item rows and
            // the Vec3 list only the three-item row.
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(2, 2) }, reader.GetVec2ListByField("Path", row));
            Assert.Single(reader.GetVec3ListByField("Path", row));

            // In a keyed table the first argument is the key value, so the key 7 (no such row) and
            // the column "Nope" (no such column) both fail.
            Assert.True(reader.SetValueByField((object)1, "Mood", (object)0));
            Assert.False(reader.SetValueByField((object)7, "Mood", (object)0));
            Assert.False(reader.SetValueByField((object)1, "Nope", (object)0));
            object[] made = reader.CreateOrGetRow(2);
            // CreateOrGetRow adds a row for a new key once and returns the same array on later
            // calls.
            Assert.Same(made, reader.CreateOrGetRow(2));
            reader.SetValueByField(made, "ID", 2);
            // Pos gets only two floats here, and the round trip must keep that length.
            reader.SetValueByField(made, "Pos", new[] { 4f, 5f });

            string file = Path.Combine(World.Persistent, "typed.txt");
            Directory.CreateDirectory(World.Persistent);
            Assert.True(reader.Write(file));
            CSVReader again = CSVReader.Read(file);
            Assert.Equal(2, again.Count);
            Assert.Equal(new[] { 4f, 5f }, again.GetValueByField<float[]>("Pos", again.GetRow(2)));
            // The middle Path row, "1;1;1", comes back unchanged after writing.
            Assert.Equal(new[] { 1f, 1f, 1f }, again.GetValueByField<float[][]>("Path", again.GetRow(1))[1]);
            Assert.Equal(0, again.GetValueByField<int>("Mood", again.GetRow(1)));
            // An empty path makes Write return false instead of throwing.
            Assert.False(reader.Write(""));
        }

        [Fact]
        public void UtilitiesSplitJoinAndConvert()
        {
            // An escaped separator stays in its item with the backslash, and a trailing separator
            // adds a final empty item.
            Assert.Equal(new[] { "a", "b\\,c", "" }, Utilities.Split("a,b\\,c,", ',', '\\'));
            // The trailing char is trimmed from each item and empty items are dropped, so " a ,,b"
            // gives a and b.
            Assert.Equal(new[] { "a", "b" }, Utilities.Split(" a ,,b", ',', '\\', StringSplitOptions.RemoveEmptyEntries, ' '));
            // The list holds a start and length pair for each item: a at 0 with length 1, b at 2
            // with length 1, and an empty item at 4 with length 0.
            Assert.Equal(new List<int> { 0, 1, 2, 1, 4, 0 }, Utilities.MakeSeparatorList("a,b,", ',', '\\'));
            // Empty and null items both leave an empty slot between separators, and a null array
            // gives an empty string.
            Assert.Equal("a;;c", Utilities.Concat(new[] { "a", "", "c" }, ';'));
            Assert.Equal("a;;c", Utilities.Concat(new[] { "a", null, "c" }, ';'));
            Assert.Equal(string.Empty, Utilities.Concat(null, ';'));
            // An empty item becomes default(T), here 0, while an item the parser rejects makes the
            // whole result null.
            Assert.Equal(new[] { 1, 0, 3 }, Utilities.ConvertToArray<int>("1;;3", s => int.Parse(s), ';'));
            Assert.Null(Utilities.ConvertToArray<int>("1;x", s => int.Parse(s), ';'));
            // The empty row between "&&" is skipped, so writing back gives "1;2&3".
            Assert.Equal("1;2&3", Utilities.ConvertToArray2DString(Utilities.ConvertToArray2D<int>("1;2&&3", s => int.Parse(s), '&', ';'), '&', ';'));
            Assert.Equal("1;;3", Utilities.ConvertToArrayString(new object[] { 1, null, 3 }, ';'));
            Assert.Equal("a|b", Utilities.ConvertToArrayString(new[] { "a", "b" }, '|'));
            // Each item is value:type; an item with no type leaves null in its slot.
            Assert.Equal(new object[] { 23f, null, "hi" }, Utilities.ConvertToObjects(new[] { "23:float", "bad", "hi:string" }, ':'));
            // Enum conversion accepts a name or an underlying number; null or an unknown name
            // gives the default.
            Assert.Equal(Mood.Angry, Utilities.ConvertToEnum("Angry", Mood.Calm));
            Assert.Equal(Mood.Angry, Utilities.ConvertToEnum(1, Mood.Calm));
            Assert.Equal(Mood.Calm, Utilities.ConvertToEnum<Mood>(null, Mood.Calm));
            Assert.Equal(Mood.Calm, Utilities.ConvertToEnum("Sad", Mood.Calm));
        }

        [Fact]
        public void UtilitiesShuffleFindCopyAndCompare()
        {
            var numbers = Enumerable.Range(1, 20).ToList();
            // Results are sorted before comparing, because only the set of items is fixed.
            Assert.Equal(numbers, Utilities.RandomSort((IEnumerable<int>)numbers).OrderBy(n => n));
            // The expected 1..5 shows that the enumerable overload with a count keeps the first
            // five inputs, in shuffled order.
            Assert.Equal(Enumerable.Range(1, 5), Utilities.RandomSort((IEnumerable<int>)numbers, 5).OrderBy(n => n));
            Assert.Equal(numbers, Utilities.RandomSort(numbers.ToArray()).OrderBy(n => n));
            // The list overload returns as many items as asked for, and an empty list for zero.
            Assert.Equal(3, Utilities.RandomSort(numbers, 3).Count);
            Assert.Empty(Utilities.RandomSort(numbers, 0));

            var found = new List<int> { 99 };
            Assert.True(Utilities.FindObjects(numbers, n => n > 18, found));
            // FindObjects appends to the given list without clearing it, so 99 stays first.
            Assert.Equal(new[] { 99, 19, 20 }, found);
            var none = new List<string>();
            // A dictionary is searched by value; the result is false when nothing matched and true
            // once a match is added.
            Assert.False(Utilities.FindObjects(new Dictionary<int, string> { { 1, "a" } }, s => s == "b", none));
            Assert.True(Utilities.FindObjects(new[] { "x", "y" }, s => s == "y", none));

            var bag = new Bag { inner = new Bag() };
            bag.items.Add(4);
            Bag copy = Utilities.Copy(bag);
            // The copy has a new inner Bag but the same list contents, and copying null gives
            // null.
            Assert.NotSame(bag.inner, copy.inner);
            Assert.Equal(new[] { 4 }, copy.items);
            Assert.Null(Utilities.Copy<Bag>(null));

            var one = new GameObject("1").transform;
            var ten = new GameObject("10").transform;
            var word = new GameObject("x").transform;
            // Names that parse as integers compare by number, so "1" sorts before "10"; a
            // non-numeric first name gives -1 and a null first argument gives 1.
            Assert.True(Utilities.TransformIntNameComparar(one, ten) < 0);
            Assert.True(Utilities.TransformIntNameComparar(ten, one) > 0);
            Assert.Equal(-1, Utilities.TransformIntNameComparar(word, one));
            Assert.Equal(1, Utilities.TransformIntNameComparar(null, one));
        }

        [Fact]
        public void UtilitiesCastRaysAndColourMeshes()
        {
            // The camera at z=-10 looks along +z by default, so the ray through the screen centre
            // meets the unit sphere at z=5 on layer 3.
            var camera = new GameObject("Eye").AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);
            var target = new GameObject("Target");
            target.transform.position = new Vector3(0, 0, 5);
            target.layer = 3;
            target.AddComponent<SphereCollider>().radius = 1;
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Assert.Same(target, Utilities.RayCastGameObject(camera, centre));
            // A mask holding only layer 4 misses the target on layer 3.
            Assert.Null(Utilities.RayCastGameObject(camera, centre, 1 << 4));
            Assert.NotNull(Utilities.RayCastComponent<SphereCollider>(camera, centre));
            Assert.Null(Utilities.RayCastComponent<BoxCollider>(camera, centre));
            // The ray from the screen corner passes beside the sphere.
            Assert.Null(Utilities.RayCastGameObject(camera, Vector2.zero));

            Vector3 def = new Vector3(9, 9, 9);
            // A hit returns the top of the sphere, (0,1,5); with the second argument lowered to 2,
            // the default comes back.
            Assert.Equal(new Vector3(0, 1, 5), Utilities.RayCastDown(new Vector3(0, 5, 5), 3, def));
            Assert.Equal(def, Utilities.RayCastDown(new Vector3(0, 5, 5), 2, def));
            // Up from (-5,0,5) misses, and along +x the ray meets the left side of the sphere at
            // x=-1.
            Assert.Equal(new Vector3(-1, 0, 5), Utilities.RayCastLines(new Vector3(-5, 0, 5), new[] { Vector3.up, new Vector3(1, 0, 0) }, 3, def));
            // The overload without a default returns a bool, false when no direction hits.
            Assert.False(Utilities.RayCastLines(new Vector3(-5, 0, 5), new[] { Vector3.up }, 3));

            var mesh = new Mesh { vertices = new Vector3[3] };
            Utilities.SetVertexColor(mesh, new Color32(1, 2, 3, 4));
            // Every vertex gets the colour, so there are three colours, one per vertex.
            Assert.Equal(3, mesh.colors32.Length);
            Assert.Equal(3, mesh.colors32[2].b);
        }

        [Fact]
        public void PathsAndStrings()
        {
            Assert.Equal("a/b/c.txt", PathHelper.NormalizePath("a\\b\\c.txt"));
            Assert.Equal("a/b", PathHelper.GetDirectoryFullName("a/b/c.txt"));
            // A path with no slash is returned unchanged.
            Assert.Equal("a.txt", PathHelper.GetDirectoryFullName("a.txt"));
            Assert.Equal("a/b/c", PathHelper.GetFullNameWithoutExt("a/b/c.txt"));
            Assert.Equal("c.txt", PathHelper.GetFileName("a/b/c.txt"));
            Assert.Equal("c", PathHelper.GetFileNameWithoutExt("a/b/c.txt"));
            Assert.Equal("b", PathHelper.GetDirectoryName("a/b/c.txt"));
            Assert.Equal(".txt", PathHelper.GetExtension("c.txt"));
            // A trailing slash is ignored, so the parent of a/b/ is a, and a single segment has no
            // parent.
            Assert.Equal("a", PathHelper.GetParentDirectory("a/b/"));
            Assert.Equal(string.Empty, PathHelper.GetParentDirectory("a"));
            Assert.Equal("/x", PathHelper.GetRelative("a", "a/x"));
            // The entry that prefixes all the others is returned; when none does, the result is an
            // empty string.
            Assert.Equal("a/", PathHelper.GetTopLevelPath(new[] { "a/b", "a/", "a/c" }));
            Assert.Equal(string.Empty, PathHelper.GetTopLevelPath(new[] { "a", "b" }));
            // Persistent paths come back normalised with a trailing slash.
            Assert.Equal(PathHelper.NormalizePath(Path.Combine(World.Persistent, "save/")), PathHelper.GetPathFromPersistentPath("save"));
            Assert.Equal(Application.streamingAssetsPath, PathHelper.GetPathFromStreamingAssets(""));
            Assert.EndsWith("Resources/Config", PathHelper.GetPathFromStdResources("Config"));

            string root = Path.Combine(World.Persistent, "tree");
            // Deleting first clears a tree left over from an earlier run.
            PathHelper.Delete(root);
            PathHelper.CreateDirectory(Path.Combine(root, "src", "deep"));
            File.WriteAllText(Path.Combine(root, "src", "a.txt"), "a");
            PathHelper.Copy(Path.Combine(root, "src", "a.txt"), Path.Combine(root, "b.txt"), true);
            PathHelper.Move(Path.Combine(root, "b.txt"), Path.Combine(root, "c.txt"));
            Assert.Equal("a", File.ReadAllText(Path.Combine(root, "c.txt")));
            Assert.False(File.Exists(Path.Combine(root, "b.txt")));
            File.WriteAllText(Path.Combine(root, "b.txt"), "b");
            // With overwrite false, b.txt keeps its text, and moving a missing file leaves c.txt
            // as it was.
            PathHelper.Copy(Path.Combine(root, "c.txt"), Path.Combine(root, "b.txt"), false);
            PathHelper.Move(Path.Combine(root, "none.txt"), Path.Combine(root, "c.txt"));
            Assert.Equal("b", File.ReadAllText(Path.Combine(root, "b.txt")));
            Assert.Equal("a", File.ReadAllText(Path.Combine(root, "c.txt")));
            // Copying a folder into its own subfolder is refused, so no inside folder appears.
            PathHelper.CopyDirectory(Path.Combine(root, "src"), Path.Combine(root, "src", "inside"));
            Assert.False(Directory.Exists(Path.Combine(root, "src", "inside")));
            PathHelper.CopyDirectory(Path.Combine(root, "src"), Path.Combine(root, "src2"));
            // Only files are listed, relative to the root, but the empty deep folder is still
            // copied.
            Assert.Equal(new[] { "a.txt" }, PathHelper.GetFilesRelative(Path.Combine(root, "src2") + "/", null));
            Assert.True(Directory.Exists(Path.Combine(root, "src2", "deep")));
            // Passing false for a non-empty folder throws IOException and leaves its files in
            // place.
            Assert.Throws<IOException>(() => PathHelper.Delete(Path.Combine(root, "src2"), false));
            Assert.True(File.Exists(Path.Combine(root, "src2", "a.txt")));
            PathHelper.Delete(root);
            Assert.False(Directory.Exists(root));

            // ToArrayString prints a null item or a null array as (null).
            Assert.Equal("{ a, (null) }", new[] { "a", null }.ToArrayString());
            Assert.Equal("(null)", ((string[])null).ToArrayString());
            Assert.Equal("fsh", "fish".RemoveChar('i'));
            Assert.Equal(string.Empty, "aa".RemoveChar('a'));
            Assert.Equal("fh", "fish".RemoveChars(new[] { 'i', 's' }));
            Assert.Equal("ab", " a b ".RemoveWhitespace());
            Assert.True("fish".StartsWith(new[] { "x", "fi" }));
            Assert.True("fish".EndsWith(new[] { "SH" }, StringComparison.OrdinalIgnoreCase));
            Assert.Equal("(Empty)", "".ToDescription());
            Assert.Equal("fish", "Fish".ToTitleLower());
            Assert.Equal("Fish", "fish".ToTitleUpper());
        }

        [Fact]
        public void FilesResourcesSavesAndSettings()
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "lines.txt"), "one\ntwo\n\nthree");
            // ReadLinesFromStreamingAssets keeps the blank line, giving 4 lines, while
            // ReadLinesFromResources below drops it and returns 3.
            Assert.Equal(4, ReaderWriter.ReadLinesFromStreamingAssets("lines.txt").Length);
            Assert.Null(ReaderWriter.ReadAllLines(Path.Combine(World.Persistent, "missing.txt")));
            Assert.Null(ReaderWriter.ReadAllText("missing.txt", System.Text.Encoding.UTF8));
            // The ../StreamingAssets path reaches the same file through Resources, named without
            // its .txt extension.
            Assert.Equal(new[] { "one", "two", "three" }, ReaderWriter.ReadLinesFromResources("../StreamingAssets/lines"));
            Assert.StartsWith("ID,NameID", ReaderWriter.ReadTextFromResources("Config/LevelConfig"));
            Assert.NotEmpty(ReaderWriter.ReadBytesFromResources("Config/LevelConfig"));
            Assert.Null(ReaderWriter.ReadTextFromResources("Config/Nothing"));

            Assert.StartsWith("ID,NameID", ResourcesManager.Instance.LoadText("LevelConfig"));
            // LoadText gives an empty string for a missing table, where ReadTextFromResources
            // gives null.
            Assert.Equal(string.Empty, ResourcesManager.Instance.LoadText("Nothing"));
            GameObject prefab = ResourcesManager.Instance.GetResource<GameObject>("SelectItem", "UI/UIWidget/");
            // A second GetResource call returns the cached object; after UnloadResource and
            // Release the prefab can still be loaded again.
            Assert.Same(prefab, ResourcesManager.Instance.GetResource<GameObject>("SelectItem", "UI/UIWidget/"));
            Assert.Null(ResourcesManager.Instance.GetResource<GameObject>("Nothing", "UI/UIWidget/"));
            ResourcesManager.Instance.UnloadResource("UI/UIWidget/SelectItem");
            ResourcesManager.Instance.Release();
            Assert.NotNull(ResourcesManager.Instance.GetResource<GameObject>("SelectItem", "UI/UIWidget/"));

            // Initialize creates the persistent root that LocalArchive writes into.
            Assert.True(ResourcesManager.Instance.Initialize());
            Assert.True(Directory.Exists(ResourcesProperties.PersistentDataPathRoot));
            var save = new JsonData();
            save["Best"] = 42;
            LocalArchive.WriteJson("Score.txt", save);
            Assert.Equal(42, (int)LocalArchive.ReadJson("Score.txt")["Best"]);
            Assert.Equal(ResourcesProperties.PersistentDataPathRoot + "Score.txt", ResourcesProperties.GetPersistentDataPath("Score.txt"));
            // Writing null leaves a file that ReadJson returns as null, and Read of a missing file
            // gives an empty string.
            LocalArchive.Write("Empty.txt", null);
            Assert.Null(LocalArchive.ReadJson("Empty.txt"));
            Assert.Equal(string.Empty, LocalArchive.Read("Missing.txt"));

            ResourcesProperties.ResourcesServerAddr = "http://localhost/res";
            // The setter adds a trailing slash, and an empty value is ignored, so the last address
            // stays.
            Assert.Equal("http://localhost/res/", ResourcesProperties.ResourcesServerAddr);
            ResourcesProperties.ResourcesServerAddr = "";
            Assert.Equal("http://localhost/res/", ResourcesProperties.ResourcesServerAddr);
            ResourcesProperties.ResourcesVersion = "1.2/";
            Assert.Equal("1.2/", ResourcesProperties.ResourcesVersion);

            PlayerSettings.DeleteAll();
            PlayerSettings.SetInt(new[] { new KeyValuePair<string, int>("a", 1), new KeyValuePair<string, int>("b", 2) });
            PlayerSettings.SetFloat("f", 1.5f);
            PlayerSettings.SetString("s", "text");
            // Missing keys read as the given default, here 7 for c.
            Assert.Equal(new[] { 1, 2, 7 }, PlayerSettings.GetInt(new[] { "a", "b", "c" }, 7));
            // Contains with an array is true when any key exists (f here) and false when none do.
            Assert.True(PlayerSettings.Contains(new[] { "c", "f" }));
            Assert.False(PlayerSettings.Contains(new[] { "c", "d" }));
            PlayerSettings.Save();
            Application.persistentDataPath = World.Persistent;
            // Values set before Save still read back after persistentDataPath is assigned again.
            Assert.Equal(1.5f, PlayerSettings.GetFloat("f", 0));
            Assert.Equal("text", PlayerSettings.GetString("s", ""));
            PlayerSettings.DeleteKey(new[] { "a", "s" });
            Assert.False(PlayerSettings.Contains("a"));
            // DeleteKey removes every listed key, so s falls back to its default.
            Assert.Equal("none", PlayerSettings.GetString("s", "none"));
        }
    }
}
