/*
 * Loads the LanguageConfig table, where each row names one language's text file and a display
 * text. Localization reads fileName from here and passes it to TextConfig.Parse.
 */
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// 多语言配置
    /// </summary>
    public class LanguageConfig : Config
    {
        public static readonly string ConfigSelector = "LanguageConfig";

        /// <summary>
        /// 文本配置文件名称
        /// </summary>
        public string fileName;

        /// <summary>
        /// 配置中展示文本
        /// </summary>
        public string text;

        /// <summary>
        /// 解析
        /// </summary>
        public static Dictionary<int, Config> Parser()
        {
            return Parse<LanguageConfig>(ConfigSelector, (config, reader, values) =>
            {
                // The column is FileName, while the field is lower-case fileName.
                config.fileName = reader.GetValueByField<string>("FileName", values);
                config.text = reader.GetValueByField<string>("Text", values);
            });
        }
    }
}
