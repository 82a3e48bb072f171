/*
 * Checks that the config tables load into ConfigPool with the expected shapes, that CSVReader and
 * TypeReflection parse cells the way the tables need, and that Localization returns text for the
 * chosen language. The constructor calls World.Configs() before each fact, so every fact starts
 * from loaded tables. TablesLoadThroughConfigPool points Application.dataPath at a partial copy of
 * the tables and reinitialises the pool, then restores the path and reinitialises again so later
 * facts see the full set.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Valmevia.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so the tables are loaded again before every
        /// one.
        /// </summary>
        public ConfigTests() { World.Configs(); }

        [Fact]
        public void TablesLoadThroughConfigPool()
        {
            // Each per-level array on a fish row must have one entry per LevelConfig row, which
            // the two length checks compare.
            var fish = ConfigPool.GetConfig<FishConfig>(1);
            int levels = ConfigPool.GetPool<LevelConfig>().Count;
            Assert.Equal("Fish01", fish.Res[0]);
            Assert.Equal(levels, fish.Scale.Length);
            Assert.Equal(levels, fish.Speed.Length);
            Assert.Equal(101, fish.Name);
            // Price stays a string with two decimals rather than a number.
            Assert.Equal("6.00", fish.Price);
            Assert.Equal(9, ConfigPool.GetConfig<GlobalConfig>(1).FishCount);
            Assert.Equal(new[] { "Food01", "Food02" }, ConfigPool.GetConfig<FoodConfig>(1).ResName);
            Assert.Equal(Enumerable.Range(1, 4), ConfigPool.GetPool<FishDebrisConfig>().Keys.OrderBy(k => k));
            Assert.Equal(6, ConfigPool.GetPool<FishEffectConfig>().Count);
            Assert.Equal(2, Localization.GetSupported().Count);
            // An unknown ID gives null rather than throwing.
            Assert.Null(ConfigPool.GetConfig<FishConfig>(999));

            // A base table that is missing gives an empty pool.
            string data = Path.Combine(World.Persistent, "data");
            // Copies every config file except FishEffectConfig.txt into Resources/Config under the
            // persistent folder, so exactly one base table is absent.
            Directory.CreateDirectory(Path.Combine(data, "Resources", "Config"));
            foreach (string file in Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", "Config")).Where(f => !f.EndsWith("FishEffectConfig.txt")))
                File.Copy(file, Path.Combine(data, "Resources", "Config", Path.GetFileName(file)), true);
            string assets = Application.dataPath;
            // Once dataPath is redirected, Initialize reads the copied folder.
            Application.dataPath = data;
            try
            {
                ConfigPool.Instance.Initialize();
                // The pool for the missing table exists but is empty, while the other tables still
                // load.
                Assert.Empty(ConfigPool.GetPool<FishEffectConfig>());
                Assert.Null(ConfigPool.GetConfig<FishEffectConfig>(1));
                Assert.NotNull(ConfigPool.GetConfig<FishConfig>(1));
            }
            finally
            {
                // Restoring in finally keeps a failed assertion from leaving the pool half-loaded
                // for the next fact.
                Application.dataPath = assets;
                ConfigPool.Instance.Initialize();
            }
        }

        [Fact]
        public void CsvReaderKeepsWellFormedRowsOnly()
        {
            // The second line gives column types and the third marks key columns; a single primary
            // marker makes a single-key table.
            string text = string.Join(PathHelper.NewLine, new[]
            {
                "ID,Name,Tags",
                "int,string,string[]",
                "primary,,",
                "1,Red,a;b",
                "// 2,Comment,x",
                "3,Too,many,fields",
                "4,Comma\\,Kept,c",
                "5,,d",
            });
            CSVReader reader = CSVReader.ReadContent(text, "test");
            Assert.Equal(PrimaryKeyType.SinglePrimaryKey, reader.PrimaryType);
            // Of five data rows only 1, 4 and 5 count: the row starting with // and the row with
            // an extra field are dropped.
            Assert.Equal(3, reader.Count);
            Assert.Equal(new[] { "a", "b" }, reader.GetValueByField<string[]>("Tags", reader.GetRow(1)));
            // An escaped comma stays in the cell, backslash included, instead of splitting it.
            Assert.Equal("Comma\\,Kept", reader.GetValueByField<string>("Name", reader.GetRow(4)));
            // An empty string cell reads back as null.
            Assert.Null(reader.GetValueByField<string>("Name", reader.GetRow(5)));
            Assert.Null(reader.GetRow(3));

            // With fewer than three header lines, or a type line shorter than the name line,
            // ReadContent returns null.
            Assert.Null(CSVReader.ReadContent("ID,Name" + PathHelper.NewLine + "int,string", "short"));
            Assert.Null(CSVReader.ReadContent(string.Join(PathHelper.NewLine, "ID,Name", "int", "primary,"), "types"));
        }

        [Fact]
        public void TypeReflectionConvertsScalarsAndArrays()
        {
            string input = "42";
            object value;
            Assert.True(TypeReflection.TryConvert("int", ref input, out value));
            Assert.Equal(42, value);

            input = "1.5;2;3";
            Assert.True(TypeReflection.TryConvert("float[]", ref input, out value));
            Assert.Equal(new[] { 1.5f, 2f, 3f }, value);

            input = "1;2&3";
            // In jagged arrays '&' separates rows and ';' separates items, so "1;2&3" becomes
            // {1,2} and {3}.
            Assert.True(TypeReflection.TryConvert("int[][]", ref input, out value));
            var grid = (int[][])value;
            Assert.Equal(new[] { 1, 2 }, grid[0]);
            Assert.Equal(new[] { 3 }, grid[1]);

            input = "True";
            Assert.True(TypeReflection.TryConvert("bool", ref input, out value));
            Assert.Equal(true, value);

            input = "x";
            Assert.False(TypeReflection.TryConvert("int", ref input, out value));
            Assert.Null(value);
            // Type names are case-sensitive, so "Int" is rejected.
            Assert.False(TypeReflection.TryConvert("Int", ref input, out value));

            // Decimals read and write the same on a machine whose decimal mark is a comma.
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal mark; "1.5" must still parse as 1.5 and must still
            // be written back with a dot, so table files read the same on every machine.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                input = "1.5";
                Assert.True(TypeReflection.TryConvert("float", ref input, out value));
                Assert.Equal(1.5f, value);
                input = "0.25;2&1.5";
                Assert.True(TypeReflection.TryConvert("double[][]", ref input, out value));
                Assert.Equal(0.25, ((double[][])value)[0][0]);
                Assert.Equal("0.25;2", Utilities.ConvertToArrayString(((double[][])value)[0], ';'));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LocalizationLooksUpTheCurrentLanguage()
        {
            // The English strings expected below come from language 2.
            Assert.True(Localization.SetLanguage(2, true));
            Assert.Equal("Clownfish", Localization.GetText(101));
            // ID 0 and an unknown ID both fall back to the given default.
            Assert.Equal("fallback", Localization.GetText(0, "fallback"));
            Assert.Equal("fallback", Localization.GetText(9999, "fallback"));
            Assert.False(Localization.Contains(0));
            Assert.True(Localization.Contains(302));
            // GetTextFormat gives an empty string for a missing ID, while GetTextEscape returns
            // its default like GetText does.
            Assert.Equal(string.Empty, Localization.GetTextFormat(0, 1));
            Assert.Equal(string.Empty, Localization.GetTextFormat(9999, 1));
            Assert.Equal("Leave the game?", Localization.GetTextFormat(302));
            Assert.Equal("x", Localization.GetTextEscape(9999, "x"));
            Assert.Equal("Shark", Localization.GetTextEscape(104));
        }
    }
}
