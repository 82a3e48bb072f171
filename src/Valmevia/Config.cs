/*
 * Base type and shared loaders for table-driven configuration. A named text resource is loaded
 * through ResourcesManager and turned into a CSVReader. The generic Parse then creates one T per
 * row, fills id, nameID and descID from the ID, NameID and DescID columns, hands the row to the
 * subclass callback, and keys the result by id. Each subclass exposes a static Parser that calls
 * Parse with its file name and field setters, and ConfigParserFactory stores those methods as
 * ConfigParser delegates. A read failure is logged and comes back as null.
 */
using System;
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// Matches the static Parser methods of the config subclasses, which return a pool keyed by
    /// config id.
    /// </summary>
    public delegate Dictionary<int, Config> ConfigParser();
    /// <summary>
    /// Same shape as ConfigParser, but for pools keyed by a pair of ints.
    /// </summary>
    public delegate Dictionary<KeyValuePair<int, int>, Config> DKConfigParser();
    /// <summary>
    /// Per-row callback: it receives the new object with id, nameID and descID already set, the
    /// reader for column lookups, and the row's raw values.
    /// </summary>
    public delegate void ParseAction<T>(T cfg, CSVReader reader, object[] values) where T : Config;

    public abstract class Config
    {
        /// <summary>
        /// 参数列分隔符, 如 Effect1:23.0|Effect2:0.87, 其中 ':' 用于分隔效果类型名及其参数列
        /// </summary>
        public static readonly char ParamDeclaration = ':';
        /// <summary>
        /// 数组分隔符, 其中 '|' 用于分隔各个参数
        /// </summary>
        public static readonly char ParamArraySeperator = '|';
        internal const string kUnityWritePath = "Assets/Resources/";
        internal const string kConfigSuffix = ".txt";

        /// <summary>
        /// 配置 ID
        /// </summary>
        public int id;
        /// <summary>
        /// 名称 ID, 默认的展示文本, 只用于界面文本展示
        /// </summary>
        public int nameID;
        /// <summary>
        /// 描述 ID, 默认的详细描述文本, 只用于界面文本展示
        /// </summary>
        public int descID;
        /// <summary>
        /// 读取配置文件(.txt)
        /// </summary>
        public static CSVReader ReadCsvConfig(string fileName)
        {
            string content = ResourcesManager.Instance.LoadText(fileName);
            CSVReader result = CSVReader.ReadContent(content, fileName);
            // A null reader covers both a missing file and an empty one, and the caller gets that
            // null after the error is logged.
            if (result == null)
            {
                Debuger.LogErrorFormat("读取配置失败, 找不到文件或该文件无任何内容 : {0}", fileName);
            }
            return result;
        }

        /// <summary>
        /// 读取指定配置文件(.txt)的头
        /// </summary>
        public static CSVReader ReadConfigHeader(string fileName)
        {
            string content = ResourcesManager.Instance.LoadText(fileName);

            // Walks past three line breaks so that index ends just after the third one. For
            // example, "A⏎B⏎C⏎D" with a one-character NewLine gives index 6, and text becomes
            // "A⏎B⏎C⏎". Fewer than three breaks returns null without logging.
            int index = 0;
            for (int i = 0; i < 3; ++i)
            {
                index = content.IndexOf(PathHelper.NewLine, index);
                if (index < 0)
                {
                    return null;
                }
                index += PathHelper.NewLine.Length;
            }

            string text = content.Substring(0, index);
            // RemoveEmptyEntries drops the empty piece after the trailing break, so only the three
            // header lines reach ReadCSVHeader.
            CSVReader result = CSVReader.ReadCSVHeader(text.Split(new[] { PathHelper.NewLine }, System.StringSplitOptions.RemoveEmptyEntries), fileName);
            if (result == null)
            {
                Debuger.LogErrorFormat("读取配置失败, 找不到文件或该文件无任何内容 : {0}", fileName);
            }
            return result;
        }

        /// <summary>
        /// Pairs each class name with its parameter row, passing that row and ParamDeclaration to
        /// Utilities.ConvertToObjects. Null classNames gives null. Null parameters gives pairs
        /// whose object arrays are null. A length mismatch logs and gives null. For example, names
        /// [A, B] with two parameter rows gives two pairs, in the same order.
        /// </summary>
        protected static KeyValuePair<string, object[]>[] ConvertToEffectGroup(string[] classNames, string[][] parameters)
        {
            if (classNames == null)
            {
                return null;
            }
            int length = classNames.Length;
            bool notNull = parameters != null;
            if (notNull && length != parameters.Length)
            {
                Debuger.LogErrorFormat("效果数组与参数对数不匹配.");
                return null;
            }

            var values = new KeyValuePair<string, object[]>[length];
            for (int i = 0; i < length; ++i)
            {
                values[i] = new KeyValuePair<string, object[]>(classNames[i], notNull ? Utilities.ConvertToObjects(parameters[i], ParamDeclaration) : null);
            }
            return values;
        }

        protected static Dictionary<int, Config> Parse<T>(string fileName, ParseAction<T> onRowParse) where T : Config, new()
        {
            // A null callback becomes a no-op, so each row still gets its id, nameID and descID.
            if (onRowParse == null)
            {
                onRowParse = (cfg, csvReader, values) =>
                {

                };
            }

            CSVReader reader = ReadCsvConfig(fileName);
            if (reader == null)
            {
                return null;
            }

            var group = new Dictionary<int, Config>();
            // Dictionary.Add throws on a repeated key, so each row's ID must be unique within the
            // file.
            reader.ForEachRows((values) =>
            {
                var cfg = new T();
                cfg.id = reader.GetValueByField<int>("ID", values);
                cfg.nameID = reader.GetValueByField<int>("NameID", values);
                cfg.descID = reader.GetValueByField<int>("DescID", values);
                // The pool key is read after this callback runs, so a callback that changes id
                // also changes the key the row is stored under.
                onRowParse(cfg, reader, values);
                group.Add(cfg.id, cfg);
            });
            reader.Clear();
            return group;
        }

        /// <summary>
        /// Whole-file form: the delegate gets the reader and does its own iteration. It returns
        /// false, logging a count of -1, only when the file cannot be read. T is used only for its
        /// name in that message.
        /// </summary>
        protected static bool Parse<T>(string fileName, Action<CSVReader> parseDelegate) where T : Config, new()
        {
            string configName = typeof(T).Name;
            CSVReader reader = ReadCsvConfig(fileName);
            if (reader == null)
            {
                Debuger.LogErrorFormat("加载{0}配置失败, 记录条数: -1", configName);
                return false;
            }
            if (parseDelegate != null)
            {
                parseDelegate(reader);
            }
            reader.Clear();
            return true;
        }

        public virtual void UpdateCsv(CSVReader reader)
        {

        }
    }
}
