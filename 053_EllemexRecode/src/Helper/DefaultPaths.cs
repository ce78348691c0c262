using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    ///  @brief Builds default path 
    /// </summary>
    class DefaultPaths
    {
        /// <summary>
        /// @brief The maximal possible path length (excluding terminating character). 246 is the maximum that can be burned on DVD/BD.
        /// </summary>
        public static int MaxPathLength { get { return _maxPathLength; } }

        #region Public methods

        /// <summary>
        /// Falls back to the documents folder when the system has no videos folder. The result
        /// always ends with a backslash.
        /// </summary>
        public static string UserOutputPath()
        {
            string myVideosPath = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            if (string.IsNullOrEmpty(myVideosPath))
            {
                myVideosPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            return AddTrailingSlash(myVideosPath) + "Ellemex Recode\\";
        }
        public static string RecodeTempPath()
        {
            return Path.GetTempPath() + "Ellemex Recode\\";
        }

        /// <summary>
        /// @brief Adds trailing slash(es) to path if they are missing
        /// </summary>
        /// <param name="path">path</param>
        /// <returns>path with trailing slashes</returns>
        public static string AddTrailingSlash(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            if (!path.EndsWith("\\"))
                path += "\\";
            return path;
        }

        /// <summary>
        /// @brief Removes trailing slash(es) from path if any
        /// </summary>
        /// <param name="path">path</param>
        /// <returns>path without trailing slashes</returns>
        public static string RemoveTrailingSlash(string path)
        {
            // Removes only one trailing backslash and throws on null.
            if (path.EndsWith("\\"))
                path = path.Remove(path.Length - 1);
            return path;
        }

        /// <summary>
        /// @brief Makes a string that is to be used as a path valid
        /// </summary>
        /// <param name="pathStr">A string that is to be used as a path</param>
        public static string MakePathValid(string pathStr, int additionalCharacter = 0)
        {
            char[] invalids = Path.GetInvalidPathChars();

            foreach (char invalidChar in invalids)
            {
                pathStr = pathStr.Replace(invalidChar.ToString(), "");
            }

            if (pathStr.Length > _maxPathLength - additionalCharacter)
            {
                pathStr = pathStr.Remove(_maxPathLength - additionalCharacter);
            }

            return pathStr;
        }

        /// <summary>
        /// @brief Checks if a string that is to be used as a file path is valid
        /// 
        /// <param name="pathStr">A string that is to be used as a file path</param>
        /// <returns></returns>
        public static bool PreCheckPathValid(string pathStr)
        {
            if (string.IsNullOrEmpty(pathStr))
                return false;
            if (pathStr.Length > _maxPathLength)
                return false;

            char[] invalids = Path.GetInvalidPathChars();
            foreach (char invalidChar in invalids)
            {
                if (pathStr.Contains(invalidChar))
                    return false;
            }

            try
            {
                // Used only as a parse check; an exception means the path is rejected.
                Path.GetDirectoryName(pathStr);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Tries the given path, then "name (1).ext" up to "name (numTries).ext". Returns false
        /// with an empty path when all of them exist. Another process can still create the file
        /// after this check.
        /// </summary>
        public static bool GetUniqueFilePath(string filePath, out string uniquePath, int numTries = 200)
        {
            string currentPath = filePath;
            // Throws for a root or relative path without a directory, because GetDirectoryName
            // then returns null or empty.
            string basePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath));
            string ext = Path.GetExtension(filePath);

            for (int i = 0; i <= numTries; i++)
            {
                if (!File.Exists(currentPath))
                {
                    uniquePath = currentPath;
                    return true;
                }
                currentPath = basePath + " (" + (i + 1).ToString() + ")" + ext;
            }

            uniquePath = String.Empty;
            return false;
        }
        #endregion

        public DefaultPaths() { }

        #region Private Members
        /// <summary>
        /// Public and writable, so changing it alters the limit for all the methods above.
        /// </summary>
        public static int _maxPathLength = 246;
        #endregion
    }
}
