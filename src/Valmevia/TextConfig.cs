/*
 * Parses one language's text table, with the file named by the caller, into configs holding one
 * display string each, keyed by text id, for Localization to read.
 */
using System.Collections.Generic;

namespace Valmevia
{
    public class TextConfig : Config
    {
        /// <summary>
        /// 配置中展示文本
        /// </summary>
        public string text;

        /// <summary>
        /// 解析
        /// </summary>
        public static Dictionary<int, Config> Parse(string textFileName)
        {
            return Parse<TextConfig>(textFileName, (config, reader, values) =>
            {
                config.text = reader.GetValueByField<string>("Text", values);
            });
        }
    }
}
