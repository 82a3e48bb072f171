/*
 * Static pass-throughs to Unity PlayerPrefs. The array and key/value overloads loop over the
 * single-key methods. Set and Delete calls change PlayerPrefs in memory, and Save asks Unity to
 * write them to disk at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valmevia
{
    /// <summary>
    /// 简易设置快捷读写方法
    /// </summary>
    public sealed class PlayerSettings
    {
        #region 删除
        /// <summary>
        /// Removes every PlayerPrefs key of the application, including keys this class never wrote.
        /// </summary>
        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// Deletes keys in array order; keys that do not exist are ignored by PlayerPrefs.
        /// </summary>
        public static void DeleteKey(string[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
                DeleteKey(keys[i]);
        }
        #endregion

        #region 读
        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        /// <summary>
        /// Result slot i belongs to keys[i], and each missing key gets the same defaultValue. An
        /// empty keys array gives an empty result.
        /// </summary>
        public static float[] GetFloat(string[] keys, float defaultValue)
        {
            float[] container = new float[keys.Length];
            for (int i = 0; i < keys.Length; i++)
                container[i] = GetFloat(keys[i], defaultValue);
            return container;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static int[] GetInt(string[] keys, int defaultValue)
        {
            int[] container = new int[keys.Length];
            for (int i = 0; i < keys.Length; i++)
                container[i] = GetInt(keys[i], defaultValue);
            return container;
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static string[] GetString(string[] keys, string defaultValue)
        {
            string[] container = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
                container[i] = GetString(keys[i], defaultValue);
            return container;
        }
        #endregion

        #region 包含
        public static bool Contains(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// True as soon as any one key exists, not only when all do; an empty array returns false.
        /// </summary>
        public static bool Contains(string[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (Contains(keys[i]))
                    return true;
            }
            return false;
        }
        #endregion

        #region 应用
        public static void Save()
        {
            PlayerPrefs.Save();
        }
        #endregion

        #region 写

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        /// <summary>
        /// Pairs are written in enumeration order, so when a key repeats the last value wins.
        /// </summary>
        public static void SetFloat(IEnumerable<KeyValuePair<string, float>> array)
        {
            foreach (KeyValuePair<string, float> pair in array)
            {
                SetFloat(pair.Key, pair.Value);
            }
        }

        public static void SetInt(IEnumerable<KeyValuePair<string, int>> array)
        {
            foreach (KeyValuePair<string, int> pair in array)
            {
                SetInt(pair.Key, pair.Value);
            }
        }

        public static void SetString(IEnumerable<KeyValuePair<string, string>> array)
        {
            foreach (KeyValuePair<string, string> pair in array)
            {
                SetString(pair.Key, pair.Value);
            }
        }
        #endregion
    }
}
