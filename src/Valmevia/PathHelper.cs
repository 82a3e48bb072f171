/*
 * Static helpers for text paths and for file-system work. Most string methods first turn
 * backslashes into '/' through NormalizePath and then cut at the last '/' or '.', so their results
 * use forward slashes and a null argument throws. The Unity location helpers join a relative path
 * onto the persistent data folder, the streaming assets folder or the Resources folder under
 * Application.dataPath. The copy, move and delete helpers act on disk. GetFiles lists files by
 * search pattern, and GetDirectories calls it once per folder to keep only folders that hold
 * matching files. Copy, Move, GetFiles and GetDirectories log exceptions through Debuger instead
 * of throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
namespace Valmevia
{
    /// <summary>
    /// Holds no state; every member is static.
    /// </summary>
    public class PathHelper
    {
        /// <summary>
        /// The '/' that every normalized path uses; after NormalizePath has run, the string helpers
        /// search only for this character.
        /// </summary>
        public readonly static char AltDirectorySeparatorChar = '/';
        /// <summary>
        /// Backslash on every platform, unlike the Path.DirectorySeparatorChar used in
        /// CopyDirectory; NormalizePath rewrites it to '/'.
        /// </summary>
        public readonly static char DirectorySeparatorChar = '\\';
        public readonly static char PathSeparator = ';';
        public readonly static char VolumeSeparatorChar = ':';
        public readonly static char ExtensionSeparatorChar = '.';
        public readonly static string NewLine = Environment.NewLine;
        /// <summary>
        /// 转换路径为标准格式.
        /// </summary>
        /// <param name="path">原路径</param>
        /// <returns>标准格式路径</returns>
        public static string NormalizePath(string path)
        {
            // Only backslashes are replaced, so "a\b/c" gives "a/b/c". Doubled separators, "." or
            // ".." segments and drive letters are left as they are. A null path throws
            // NullReferenceException, and every method that starts here inherits that.
            return path.Replace(DirectorySeparatorChar, AltDirectorySeparatorChar);
        }

        /// <summary>
        /// 获得文件的目录信息.
        /// </summary>
        /// <param name="fileName">文件名入参</param>
        /// <returns>目录信息</returns>
        public static string GetDirectoryFullName(string fileName)
        {
            fileName = NormalizePath(fileName);
            int index = fileName.LastIndexOf(AltDirectorySeparatorChar);
            // With no separator the whole input comes back, so a bare "c.txt" yields "c.txt"
            // rather than an empty folder. "a/b/c.txt" gives "a/b", and "a/b/" gives "a/b".
            if (index < 0)
            {
                return fileName;
            }
            return fileName.Substring(0, index);
        }
        /// <summary>
        /// 创建目录.
        /// </summary>
        /// <param name="path">指定的目录</param>
        public static void CreateDirectory(string path)
        {
            // Null or empty paths are ignored; Directory.CreateDirectory also builds any missing
            // parent folders.
            if (!string.IsNullOrEmpty(path))
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
        }
        /// <summary>
        /// 复制指定目录下的所有文件到新目录.
        /// </summary>
        /// <param name="srcDir">original directory</param>
        /// <param name="tgtDir">target directory</param>
        public static void CopyDirectory(string srcDir, string tgtDir)
        {

            // Relative names resolve against the process's current directory through
            // DirectoryInfo.
            DirectoryInfo source = new DirectoryInfo(srcDir);
            DirectoryInfo target = new DirectoryInfo(tgtDir);

            //Check if the original exist.
            if (!source.Exists)
            {
                // A missing source is logged and nothing is copied.
                Debuger.LogError("不存在指定目录源");
                return;
            }
            // This stops a folder from being copied into itself or its own subfolder, which would
            // otherwise recurse without end. Both names end in a separator, so a sibling such as
            // "data2" is not taken for a subfolder of "data".
            if ((target.FullName.TrimEnd('/', '\\') + Path.DirectorySeparatorChar).StartsWith(source.FullName.TrimEnd('/', '\\') + Path.DirectorySeparatorChar, StringComparison.CurrentCultureIgnoreCase))
            {
                Debuger.LogError("父目录不能拷贝到子目录");
                return;
            }
            if (!target.Exists)
            {
                target.Create();
            }

            // Only files directly inside source are taken here. Subfolders are handled by the
            // recursive calls below, and each call repeats the existence and nesting checks for
            // its own pair. File.Copy failures are not caught, so they propagate to the caller.
            FileInfo[] files = source.GetFiles();

            for (int i = 0; i < files.Length; i++)
            {
                // Existing target files are overwritten.
                File.Copy(files[i].FullName, Path.Combine(target.FullName, files[i].Name), true);
            }

            DirectoryInfo[] allDir = source.GetDirectories();
            for (int j = 0; j < allDir.Length; j++)
            {
                // Each subfolder maps to a folder of the same name under target, so "src/x/y.txt"
                // ends up as "tgt/x/y.txt".
                CopyDirectory(allDir[j].FullName, Path.Combine(target.FullName, allDir[j].Name));
            }

        }

        public static string GetFullNameWithoutExt(string fileName)
        {
            fileName = NormalizePath(fileName);
            // Only a dot after the last separator starts an extension, so "dir.v2/file" stays whole.
            int index = fileName.LastIndexOf(ExtensionSeparatorChar);
            if (index < 0 || index < fileName.LastIndexOf(AltDirectorySeparatorChar))
            {
                return fileName;
            }
            // "a/b.c/d.txt" gives "a/b.c/d"; the result keeps the normalized folder part.
            return fileName.Substring(0, index);
        }

        public static string GetTempPath(string fileName)
        {
            // Not normalized: the system temp folder is used as returned, and fileName is appended
            // after a '/'.
            return Path.GetTempPath() + AltDirectorySeparatorChar.ToString() + fileName;
        }

        public static void Delete(string path, bool recursive = true)
        {
            if(Directory.Exists(path))
            {
                // Without recursive a folder that is not empty throws. A path that names a file, or
                // a path that does not exist, is left alone.
                Directory.Delete(path, recursive);
            }
        }

        public static string GetExtension(string fileName)
        {
            // Unlike the other helpers this does no normalizing and keeps the dot. "a/b.txt" gives
            // ".txt", and a name with no dot gives an empty string.
            return Path.GetExtension(fileName);
        }

        public static string GetFileName(string path)
        {
            path = NormalizePath(path);
            int index = path.LastIndexOf(AltDirectorySeparatorChar);
            if (index < 0)
            {
                return path;
            }
            // Returns the text after the last separator, so a path ending in '/' gives an empty
            // string and "a\b.txt" gives "b.txt".
            return path.Substring(index + 1);
        }

        /// <summary>
        /// 获得文件的目录名.
        /// </summary>
        /// <param name="path">指定的文件</param>
        /// <returns>相对目录名</returns>
        public static string GetDirectoryName(string path)
        {
            // The last segment of the file's folder: "a/b/c.txt" gives "b".
            return GetFileName(GetDirectoryFullName(path));
        }

        /// <summary>
        /// 获得不包含后缀的文件名.
        /// </summary>
        /// <returns>无后缀文件名</returns>
        public static string GetFileNameWithoutExt(string path)
        {
            path = NormalizePath(path);
            string fileName = GetFileName(path);
            // The search runs on the bare name, so dots in folder names never count, and only the
            // last dot cuts. "a/b.tar.gz" gives "b.tar", and ".gitignore" gives an empty string.
            int index = fileName.LastIndexOf(ExtensionSeparatorChar);
            if (index < 0)
            {
                return fileName;
            }
            return fileName.Substring(0, index);
        }

        /// <summary>
        /// 获得在映像路径 + 指定路径下的路径.
        /// </summary>
        /// <param name="relativePath">指定相对路径</param>
        /// <returns>映射路径</returns>
        public static string GetPathFromPersistentPath(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
            {
                // A null or empty argument returns the base folder as Unity reports it, without
                // normalizing and without a trailing '/'.
                return Application.persistentDataPath;
            }

            // A trailing '/' is added so that a non-empty result names a folder: "saves" becomes
            // persistentDataPath + "/saves/". A rooted relativePath replaces the base inside
            // Path.Combine.
            if (!relativePath.EndsWith("/") && !relativePath.EndsWith("\\"))
            {
                relativePath += "/";
            }

            return NormalizePath(Path.Combine(Application.persistentDataPath, relativePath));
        }

        /// <summary>
        /// 获得在,关联资料文件路径下的路径.
        /// </summary>
        /// <param name="relativePath">相对路径</param>
        /// <returns>映射路径</returns>
        public static string GetPathFromStreamingAssets(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
            {
                return Application.streamingAssetsPath;
            }
            // No trailing separator is added here, unlike GetPathFromPersistentPath, so
            // "cfg/a.json" can name a file.
            return NormalizePath(Path.Combine(Application.streamingAssetsPath, relativePath));
        }

        /// <summary>
        /// 如果路径为空或null时Path路径不会报错.
        /// Resources目录的绝对路径
        /// </summary>
        /// <param name="relativePath">路径为空时，直接返回Resources目录的路径</param>
        public static string GetPathFromStdResources(string relativePath)
        {
            // The base ends in '/'. The empty case therefore returns a path with a trailing slash
            // that skips NormalizePath, while non-empty results are normalized.
            string dataPath = Path.Combine(Application.dataPath, "Resources/");

            if (!string.IsNullOrEmpty(relativePath))
            {
                return NormalizePath(Path.Combine(dataPath, relativePath));
            }
            return dataPath;
        }

        /// <summary>
        /// 移动.
        /// </summary>
        /// <param name="sourceFileName">源文件</param>
        /// <param name="destFileName">目标文件</param>
        public static void Move(string sourceFileName, string destFileName)
        {
            try
            {
                // The destination is removed first because File.Move fails when the destination
                // already exists; it is kept when there is no source to replace it.
                if (File.Exists(destFileName) && File.Exists(sourceFileName))
                {
                    File.Delete(destFileName);
                }
                File.Move(sourceFileName, destFileName);
            }
            catch (Exception ex)
            {
                // When moving fails, the file is copied with overwrite instead, so the source
                // stays where it was. Copy logs its own failure first, and then the move exception
                // is logged as well.
                Copy(sourceFileName, destFileName, true);
                Debuger.LogException(ex);
            }
        }

        public static void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            try
            {
                // The destination is deleted only when overwriting and when the source exists, so
                // a missing source does not cost the existing destination.
                if (overwrite && File.Exists(destFileName) && File.Exists(sourceFileName))
                {
                    File.Delete(destFileName);
                }
                File.Copy(sourceFileName, destFileName, overwrite);
            }
            catch(Exception e)
            {
                // Failures are logged and swallowed; the method returns normally either way.
                Debuger.LogException(e);
            }
        }

        /// <summary>
        /// Returns the first entry that every entry starts with. The inner loop breaks on the first
        /// mismatch and succeeds on reaching the last index. For ["a/b", "a", "a/c"], the candidate
        /// "a/b" fails on "a", then "a" matches all three and is returned. An empty array or no
        /// common entry gives an empty string. Matching is plain text, so "ab" counts as under "a".
        /// </summary>
        public static string GetTopLevelPath(string[] paths)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                for (int j = 0; j < paths.Length; j++)
                {
                    if (!paths[j].StartsWith(paths[i]))
                    {
                        break;
                    }

                    if (j == paths.Length - 1)
                    {
                        return paths[i];
                    }
                }
            }

            return string.Empty;
        }

        public static string GetParentDirectory(string path)
        {
            path = NormalizePath(path);

            int lastIndexOfFile = path.LastIndexOf(AltDirectorySeparatorChar);
            if (lastIndexOfFile < 0)
            {
                return string.Empty;
            }

            // A trailing separator is skipped by searching again from the second-to-last
            // character. "a/b/" gives "a" just as "a/b" does, while "a/" and "a" give an empty
            // string.
            if (lastIndexOfFile == path.Length - 1)
            {
                lastIndexOfFile = path.LastIndexOf(AltDirectorySeparatorChar, path.Length - 2);
                if (lastIndexOfFile < 0)
                {
                    return string.Empty;
                }
            }

            return path.Substring(0, lastIndexOfFile);
        }

        public static string GetRelative(string path, string fullPath)
        {
            // The prefix test is a case-sensitive text match, not a folder match: ("ab", "abc/x")
            // gives "c/x".
            path = NormalizePath(path);
            fullPath = NormalizePath(fullPath);
            // Only a leading path is removed, and the leading '/' remains: ("a", "a/x") gives "/x".
            return fullPath.StartsWith(path) ? fullPath.Substring(path.Length) : fullPath;
        }


        public static string GetRelativeFromPathes(string refFullPath, string targetFullPath)
        {
            refFullPath = NormalizePath(refFullPath);
            return NormalizePath(targetFullPath);
        }

        public static List<string> GetFilesRelative(string path, string[] filters, bool reverse = false)
        {
            // Same listing as GetFiles, with every result cut to the part below path.
            return GetFiles(path, filters, reverse, true, SearchOption.AllDirectories);
        }

        public static string GetRelativePath(string path, string transPath)
        {
            if (!Directory.Exists(path))
            {
                Debuger.LogErrorFormat("无法找到指定路径. {0}", path);
                // A missing folder is logged, and transPath comes back unchanged and not
                // normalized.
                return transPath;
            }
            DirectoryInfo dir = new DirectoryInfo(path);
            FileInfo file = new FileInfo(transPath);
            // FileInfo expands transPath to a full path, and the folder's full name is removed by
            // text replacement. For folder "C:\proj" and file "C:\proj\a\b.txt" this leaves
            // "\a\b.txt"; its leading separator is dropped, and normalizing gives "a/b.txt".
            string transFilename = file.FullName.Replace(dir.FullName, "");

            if (transFilename.StartsWith(new[] { AltDirectorySeparatorChar.ToString(), DirectorySeparatorChar.ToString() }))
            {
                transFilename = transFilename.Remove(0, 1);
            }
            return NormalizePath(transFilename);
        }

        public static List<string> GetFiles(string path, string[] filters, bool reverse = false)
        {
            // Returns absolute paths from the whole tree.
            return GetFiles(path, filters, reverse, false, SearchOption.AllDirectories);
        }

        public static List<string> GetFiles(string path, string[] filters, bool reverse, bool relative, SearchOption option)
        {
            List<string> results = new List<string>();
            try
            {
                // A file path is widened to its folder, so the listing covers that file's siblings
                // and their subtrees.
                if (File.Exists(path))
                {
                    path = GetDirectoryFullName(path);
                }

                if (!Directory.Exists(path))
                {
                    return results;
                }
                List<string> files = new List<string>();
                // No filters means every file is listed, and reverse is then ignored.
                if (filters == null || filters.Length == 0)
                {
                    files.AddRange(Directory.GetFiles(path, "*", option));
                }
                else
                {
                    for (int j = 0; j < filters.Length; ++j)
                    {
                        // Each filter is a Directory.GetFiles search pattern such as "*.png". A
                        // file matched by several patterns is kept once, in first-match order.
                        string[] subFiles = Directory.GetFiles(path, filters[j], option);
                        foreach (var subFile in subFiles)
                        {
                            if (!files.Contains(subFile))
                            {
                                files.Add(subFile);
                            }
                        }
                    }

                    // Reverse turns the result into the files that no filter matched, walked from
                    // the end of the full listing. If the listing is a.png, b.txt, c.txt and the
                    // filter is "*.png", the result is c.txt, b.txt.
                    if (reverse)
                    {
                        List<string> files2 = new List<string>();
                        var subFiles = Directory.GetFiles(path, "*", option);
                        for (int j = subFiles.Length - 1; j >= 0; --j)
                        {
                            if (!files.Contains(subFiles[j]))
                            {
                                files2.Add(subFiles[j]);
                            }
                        }
                        files = files2;
                    }
                }

                foreach (var file in files)
                {
                    // Relative results drop path and the separator after it, given or not.
                    results.Add(NormalizePath(relative ? file.Substring(path.Length).TrimStart('/', '\\') : file));
                }
            }
            catch (Exception e)
            {
                // Any exception is logged, and the list gathered so far is returned, which may be
                // empty.
                Debuger.LogException(e);
            }
            return results;
        }
        public static List<string> GetDirectories(string path, string[] filters, bool reverse, bool relative, int maxLayer = 3)
        {
            List<string> results = new List<string>();
            try
            {
                // maxLayer counts levels including path itself, so 3 visits path, its children and
                // its grandchildren. Zero stops the walk, and a negative start never reaches zero,
                // so the whole tree is walked.
                if (maxLayer == 0)
                {
                    return results;
                }
                if (File.Exists(path))
                {
                    path = GetDirectoryFullName(path);
                }

                if (!Directory.Exists(path))
                {
                    return results;
                }

                path = NormalizePath(path);

                // A folder is listed only if its own top level holds a matching file, or with
                // reverse a non-matching one. Its subfolders are searched either way.
                var files = GetFiles(path, filters, reverse, false, SearchOption.TopDirectoryOnly);

                if (files.Count > 0)
                {
                    results.Add(path);
                }
                var subDirs = Directory.GetDirectories(path);
                for (int i = 0; i < subDirs.Length; ++i)
                {
                    // Recursion is pre-order, so a folder appears before its descendants.
                    // Subfolder paths from Directory.GetDirectories are normalized by the next
                    // call.
                    results.AddRange(GetDirectories(subDirs[i], filters, reverse, relative, maxLayer - 1));
                }
            }
            catch (Exception e)
            {
                Debuger.LogException(e);
            }
            return results;
        }
    }
}
