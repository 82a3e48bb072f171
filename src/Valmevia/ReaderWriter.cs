/*
 * Static helpers that load text from Unity Resources as TextAssets or read it from the file
 * system. Every method logs failures through Debuger and returns null rather than throwing. The
 * file-system methods check File.Exists first and catch other IO exceptions. The line readers
 * differ: the Resources version drops blank lines, while ReadAllLines keeps them.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Valmevia
{
    public static class ReaderWriter
    {
        #region Resources

        /// <summary>
        /// file is a Resources-relative path without extension. Resources.Load returns null when no
        /// TextAsset is there, which is logged and passed on as null.
        /// </summary>
        public static string ReadTextFromResources(string file)
        {
            TextAsset result = Resources.Load<TextAsset>(file);
            if (result == null)
            {
                Debuger.LogErrorFormat("Can't find this file : {0}", file);
                return null;
            }
            return result.text;
        }

        /// <summary>
        /// bytes gives the asset's raw content, for binary data stored as a TextAsset.
        /// </summary>
        public static byte[] ReadBytesFromResources(string file)
        {
            TextAsset result = Resources.Load<TextAsset>(file);
            if (result == null)
            {
                Debuger.LogErrorFormat("Can't find this file : {0}", file);
                return null;
            }
            return result.bytes;
        }

        public static string[] ReadLinesFromResources(string file)
        {
            TextAsset result = Resources.Load<TextAsset>(file);
            if (result == null)
            {
                Debuger.LogErrorFormat("Can't find this file : {0}", file);
                return null;
            }
            // Splits on PathHelper.NewLine and removes empty entries, so line positions can differ
            // from ReadAllLines for the same content.
            return result.text.Split(new[] { PathHelper.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }
        #endregion

        #region StreamingAssets

        public static string[] ReadLinesFromStreamingAssets(string path)
        {
            // path is relative to Application.streamingAssetsPath and joined with Path.Combine
            // before the File-based read.
            return ReaderWriter.ReadAllLines(Path.Combine(Application.streamingAssetsPath, path));
        }
        #endregion

        #region 文本
        /// <summary>
        /// 读取文件并返回行内容
        /// </summary>
        public static string[] ReadAllLines(string path)
        {
            try
            {
                // The Exists check turns a missing file into a logged null; other failures, such
                // as denied access, land in the catch and also return null.
                if (!File.Exists(path))
                {
                    Debuger.LogErrorFormat("Can't find this file : {0}", path);
                    return null;
                }
                // File.ReadAllLines splits on \r, \n and \r\n and keeps empty lines.
                return File.ReadAllLines(path);
            }
            catch (Exception ex)
            {
                Debuger.LogException(ex);
                return null;
            }
        }

        public static string[] ReadAllLines(string path, Encoding encoding)
        {
            try
            {
                if (!File.Exists(path))
                {
                    Debuger.LogErrorFormat("Can't find this file : {0}", path);
                    return null;
                }
                // Decodes with the given encoding; the other overload detects byte-order marks and
                // otherwise reads UTF-8.
                return File.ReadAllLines(path, encoding);
            }
            catch (Exception ex)
            {
                Debuger.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// 读取文件并返回所有文本
        /// </summary>
        public static string ReadAllText(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    Debuger.LogErrorFormat("Can't find this file : {0}", path);
                    return null;
                }
                // Returns the whole file as one string, with line endings left as they are.
                return File.ReadAllText(path);
            }
            catch (Exception ex)
            {
                Debuger.LogException(ex);
                return null;
            }
        }

        public static string ReadAllText(string path, Encoding encoding)
        {
            try
            {
                if (!File.Exists(path))
                {
                    Debuger.LogErrorFormat("Can't find this file : {0}", path);
                    return null;
                }
                return File.ReadAllText(path, encoding);
            }
            catch (Exception ex)
            {
                Debuger.LogException(ex);
                return null;
            }
        }
        #endregion
    }
}
