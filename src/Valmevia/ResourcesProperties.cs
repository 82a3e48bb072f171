/*
 * Holds static path state for assets: the resource server address and version, and the persistent
 * data root on the device. The address and version setters ignore null or empty input and end the
 * stored value with PathHelper.AltDirectorySeparatorChar. They also reset
 * resourcesServerBundleAddr to null whenever either one changes. PersistentDataPathRoot is
 * computed once when the class is first used. GetPersistentDataPath and CreatePersistentPath build
 * on that root.
 */
using System.IO;
using UnityEngine;

namespace Valmevia
{
#pragma warning disable RECS0082
    /// <summary>
    /// Asset地址相关
    /// </summary>
    public static class ResourcesProperties
    {
        #region 属性
        /// <summary>
        /// The three fields start as empty strings; only the setters below change the address and
        /// version.
        /// </summary>
        private static string resourcesServerAddr = string.Empty;                 // 资源地址
        private static string resourcesServerVersion = string.Empty;              // 资源版本
        private static string resourcesServerBundleAddr = string.Empty;           // 资源包缓存

        /// <summary>
        /// 资源地址 
        /// </summary>
        public static string ResourcesServerAddr
        {
            get { return resourcesServerAddr; }
            set
            {
                // Null or empty input leaves the previous address and the bundle value untouched.
                if (string.IsNullOrEmpty(value))
                    return;

                resourcesServerBundleAddr = null;

                resourcesServerAddr = value;
                // Example: setting "abc" stores "abc" followed by AltDirectorySeparatorChar. A
                // value that already ends with that separator is stored as given.
                if (resourcesServerAddr[resourcesServerAddr.Length - 1] != PathHelper.AltDirectorySeparatorChar)
                    resourcesServerAddr += PathHelper.AltDirectorySeparatorChar.ToString();
            }
        }

        /// <summary>
        /// 资源版本 
        /// </summary>
        public static string ResourcesVersion
        {
            get { return resourcesServerVersion; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                resourcesServerBundleAddr = null;

                resourcesServerVersion = value;
                // Same trailing-separator rule as the address, so the version can be joined to it
                // as a path segment.
                if (resourcesServerVersion[resourcesServerVersion.Length - 1] != PathHelper.AltDirectorySeparatorChar)
                    resourcesServerVersion += PathHelper.AltDirectorySeparatorChar.ToString();
            }
        }

        /// <summary>
        /// 文件列表名
        /// </summary>
        public static readonly string ManifestFileName;

        /// <summary>
        /// 文件列表记录的资源包大版本
        /// </summary>
        public static readonly string VersionFileName;

        /// <summary>
        /// Persistent Path
        /// </summary>
        public static readonly string PersistentDataPathRoot = PathHelper.GetPathFromPersistentPath(Utilities.UniqueApplicationPath);

        /// <summary>
        /// Persistent ManifestPath
        /// </summary>
        public static readonly string ManifestPath;

        /// <summary>
        /// Persistent ManifestDownloadedPathName
        /// </summary>
        public static readonly string ManifestDownloadedPathName;

        /// <summary>
        /// Persistent ManifestVersionPath
        /// </summary>
        public static readonly string ManifestVersionPath;
        #endregion

        #region 操作

        /// <summary>
        /// 获取资源路径位置
        /// </summary> 
        public static string GetPersistentDataPath(string path)
        {
            // Plain string concatenation with no separator inserted, so path is appended directly
            // after the root.
            return PersistentDataPathRoot + path;
        }

        /// <summary>
        /// 创建已下载的目录
        /// </summary>
        public static void CreatePersistentPath()
        {
            // Safe to call repeatedly, since the directory is only created when it is missing.
            if (!Directory.Exists(PersistentDataPathRoot))
                Directory.CreateDirectory(PersistentDataPathRoot);
        }
        #endregion
    }
}
