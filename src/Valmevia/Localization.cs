/*
 * Serves UI strings for the selected language. The first access to Languages runs Initialize,
 * which reads the saved language id from PlayerSettings, defaulting to 1. SetLanguage then finds
 * that id in the LanguageConfig pool and parses the named text file into a TextConfig pool keyed
 * by text id, which the Get methods read. Id 0 never reaches the pool. ConfigPool must already
 * hold LanguageConfig when Languages is first read, and SetLanguage saves the chosen id back to
 * PlayerSettings.
 */
using System.Collections.Generic;

namespace Valmevia
{
    public class Localization
    {
        const int kInvalidID = 0;
        const int kDefaultLanguage = 1;

        /// <summary>
        /// Stays null until a SetLanguage call succeeds; a failed call leaves the previous pool in
        /// place.
        /// </summary>
        static Dictionary<int, Config> languages;
        public static Dictionary<int, Config> Languages
        {
            get
            {
                // While loading keeps failing, languages stays null, so every access retries
                // Initialize.
                if (languages == null)
                {
                    Initialize();
                }
                return languages;
            }
        }

        public static void Initialize()
        {
            // SetLanguage is called with reload false, but current is never assigned, so it stays
            // 0. For a positive ID, the early-return check never matches.
            int current = PlayerSettings.GetInt("DefaultLanguage", kDefaultLanguage);
            SetLanguage(current, false);
        }

        public static bool Contains(int cfgID)
        {
            if (cfgID == kInvalidID)
            {
                return false;
            }
            // The null check covers an Initialize that could not load any text.
            if (Languages != null)
            {
                Config sentenses;
                if (Languages.TryGetValue(cfgID, out sentenses))
                {
                    return true;
                }
            }
            return false;
        }

        public static string GetText(int cfgID, string def = "")
        {
            if (cfgID == kInvalidID)
            {
                return def;
            }
            if (Languages != null)
            {
                Config sentenses;
                if (Languages.TryGetValue(cfgID, out sentenses))
                {
                    // The pool comes only from TextConfig.Parse, so each entry is read as a
                    // TextConfig.
                    var text = (TextConfig)sentenses;
                    return text.text;
                }
            }
            // A missing id logs an error here, but only a warning in GetTextEscape.
            Debuger.LogErrorFormat("无法在当前语言配置中找到 ID 为 {0} 的文本.", cfgID);
            return def;
        }

        /// <summary>
        /// Unlike GetText, there is no caller default: a missing id or a bad format string gives an
        /// empty string, and a missing id is not logged.
        /// </summary>
        public static string GetTextFormat(int cfgID, params object[] args)
        {
            if (cfgID == kInvalidID)
            {
                return string.Empty;
            }
            if (Languages != null)
            {
                Config sentenses;
                if (Languages.TryGetValue(cfgID, out sentenses))
                {
                    var text = (TextConfig)sentenses;
                    try
                    {
                        // For example, text "Score {0}" with args [5] gives "Score 5"; a
                        // placeholder beyond args.Length throws FormatException, which is caught
                        // below.
                        return string.Format(text.text, args);
                    }
                    catch (System.Exception e)
                    {
                        Debuger.LogErrorFormat("配置错误, 格式化字符串异常：{0} , 配置ID 为 {1}.", e.Message, cfgID);
                    }
                }
            }
            return string.Empty;
        }

        public static string GetTextEscape(int cfgID, string def = "")
        {
            if (cfgID == kInvalidID)
            {
                return def;
            }
            if (Languages != null)
            {
                Config sentenses;
                if (Languages.TryGetValue(cfgID, out sentenses))
                {
                    var text = (TextConfig)sentenses;
                    // Turns the two characters backslash and n, as stored in the file, into a real
                    // newline; for example, "a\nb" as written in the file becomes two lines.
                    return text.text.Replace("\\n", "\n");
                }
            }
            Debuger.LogWarningFormat("无法在当前语言配置中找到 ID 为 {0} 的文本.", cfgID);
            return def;
        }

        public static string GetTextFormatEscape(int cfgID, params object[] args)
        {
            if (cfgID == kInvalidID)
            {
                return string.Empty;
            }
            if (Languages != null)
            {
                Config sentenses;
                if (Languages.TryGetValue(cfgID, out sentenses))
                {
                    var text = (TextConfig)sentenses;
                    try
                    {
                        // Escapes are replaced before formatting, so the format string already
                        // contains the real newlines.
                        return string.Format(text.text.Replace("\\n", "\n"), args);
                    }
                    catch (System.Exception e)
                    {
                        Debuger.LogErrorFormat("配置错误, 格式化字符串配置异常：{0} , 配置ID 为 {1} .", e.Message, cfgID);
                    }
                }
            }
            return string.Empty;
        }

        static int current = kInvalidID;
        public static void Reload()
        {
            // At or below 0, this reruns Initialize; otherwise it forces SetLanguage to reparse,
            // even for the same language.
            if (current <= kInvalidID)
            {
                Initialize();
            }
            else
            {
                SetLanguage(current, true);
            }
        }

        public static bool SetLanguage(int langueageID, bool reload)
        {
            // With reload true, the same-language shortcut is skipped and the text file is parsed
            // again.
            if (!reload && current == langueageID)
            {
                return true;
            }

            var lang = ConfigPool.GetConfig<LanguageConfig>(langueageID);
            if (lang == null)
            {
                Debuger.LogErrorFormat("无此语言配置: {0}", langueageID);
                return false;
            }
            // The language's text table goes through Config.Parse, so text ids must be unique
            // within that file.
            var result = TextConfig.Parse(lang.fileName);
            if (result == null)
            {
                Debuger.LogErrorFormat("无此语言配置: {0}, 文件: {1}", langueageID, lang.fileName);
                return false;
            }

            // languages is replaced only after both lookups succeed, so a failure keeps the old
            // text.
            languages = result;
            // Saving the id means the next Initialize picks this language.
            PlayerSettings.SetInt("DefaultLanguage", langueageID);
            PlayerSettings.Save();
            return true;
        }

        public static List<LanguageConfig> GetSupported()
        {
            var datas = ConfigPool.GetPool<LanguageConfig>();
            // This local list shadows the static languages field; its order follows the pool's
            // enumeration.
            var languages = new List<LanguageConfig>(datas.Count);
            foreach (var data in datas.Values)
            {
                languages.Add((LanguageConfig)data);
            }
            return languages;
        }
    }
}
