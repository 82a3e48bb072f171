/*
 * Saves and loads text and JSON under the persistent data root, at
 * ResourcesProperties.GetPersistentDataPath(fileName). Write stores null content as an empty file.
 * IO exceptions are logged through Debuger and swallowed, so Read returns an empty string for a
 * missing or unreadable file. ReadJson turns that empty result into null before any text reaches
 * JsonMapper.
 */
using System;
using System.IO;

namespace Valmevia
{
    public class LocalArchive
    {
        public static void Write(string fileName, string content)
        {
            string filePath = ResourcesProperties.GetPersistentDataPath(fileName);
            try
            {
                if (content == null)
                    content = string.Empty;
                File.WriteAllText(filePath, content);
            }
            catch (Exception e)
            {
                Debuger.LogException(e);
            }
        }

        public static string Read(string fileName)
        {
            string filePath = ResourcesProperties.GetPersistentDataPath(fileName);
            try
            {
                if (File.Exists(filePath))
                {
                    return File.ReadAllText(filePath);
                }
            }
            catch (Exception e)
            {
                Debuger.LogException(e);
            }
            return string.Empty;
        }

        public static void WriteJson(string fileName, LitJson.JsonData json)
        {
            // json must be non-null, since ToJson is called on it directly.
            Write(fileName, json.ToJson());
        }

        public static LitJson.JsonData ReadJson(string fileName)
        {
            string json = Read(fileName);
            if (string.IsNullOrEmpty(json))
                return null;
            return LitJson.JsonMapper.ToObject(json);
        }
    }
}
