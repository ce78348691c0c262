/*
 * Helpers shared by the explorer code: null-aware collection and string checks, case-insensitive
 * comparisons of names and paths, drive queries, and a visibility test on file attributes. The
 * drive and attribute helpers catch failures and return null or false, so callers can test any
 * path without handling exceptions. The drive helpers also log what failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZennoRo
{
    /// <summary>
    /// 通用判断方法
    /// </summary>
    static class CommonProvider
    {
        /// <summary>
        /// 文件浏览器已经退出，正在运行的搜索应该停止
        /// </summary>
        public static bool IsExplorerExit { get; set; }

        /// <summary>
        /// 集合为null或者没有元素
        /// </summary>
        public static bool IsNull<T>(this IEnumerable<T> source)
        {
            // The exact negation of IsNotNull, so a null source and an empty one both give true.
            return !IsNotNull(source);
        }

        /// <summary>
        /// 集合不为null并且有元素（空集合返回false）
        /// </summary>
        public static bool IsNotNull<T>(this IEnumerable<T> source)
        {
            // Any() starts enumerating, so a lazy sequence runs up to its first item.
            return source != null && source.Any();
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// 忽略大小写比较
        /// </summary>
        public static bool IsEqual(string a, string b)
        {
            // Ordinal comparison that ignores case, with no culture rules. Two nulls are equal,
            // but null and "" are not.
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 忽略大小写判断 source 是否包含 value
        /// </summary>
        public static bool IsContains(string source, string value)
        {
            if (source == null || value == null)
            {
                return false;
            }
            // An empty value is found at index 0, so IsContains("abc", "") is true.
            return source.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// 忽略大小写判断集合是否包含 value
        /// </summary>
        public static bool IsContains(IEnumerable<string> source, string value)
        {
            // Each element is compared whole, not searched within: {"Docs"} contains "docs" but
            // not "doc".
            return source != null && value != null && source.Any(o => IsEqual(o, value));
        }

        /// <summary>
        /// 比较两个路径（忽略大小写和末尾的分隔符）
        /// </summary>
        public static bool IsPathEqual(string path1, string path2)
        {
            if (path1 == null || path2 == null)
            {
                // Two nulls count as equal. A single null never equals a path.
                return path1 == path2;
            }
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Only trailing separators are removed, so "C:\Data\" equals "c:\data" but "C:\Data"
            // does not equal "C:/Data".
            return IsEqual(path1.TrimEnd(separators), path2.TrimEnd(separators));
        }

        /// <summary>
        /// Shell 路径，例如 "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}"
        /// </summary>
        public static bool IsShellPath(string path)
        {
            // An ordinal prefix test, so only a leading "::" counts. This matches the FullPath
            // that DefaultDataFactory gives its drives' parent node.
            return path != null && path.StartsWith("::", StringComparison.Ordinal);
        }

        /// <summary>
        /// 获取驱动器类型，不是驱动器时返回null
        /// </summary>
        public static DriveType? GetDriveType(string path)
        {
            try
            {
                // A path that DriveInfo rejects is logged and gives null instead of throwing.
                return new DriveInfo(path).DriveType;
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                return null;
            }
        }

        /// <summary>
        /// 获取驱动器的文件系统格式（NTFS、FAT32...），未就绪或者不是驱动器时返回null
        /// </summary>
        public static string GetDriveFormat(string path)
        {
            try
            {
                var drive = new DriveInfo(path);
                // DriveFormat is read only from ready drives, so an empty removable drive gives
                // null without an exception.
                return drive.IsReady ? drive.DriveFormat : null;
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                return null;
            }
        }

        /// <summary>
        /// 文件或者文件夹可以显示（存在，并且不是隐藏或者系统文件）
        /// </summary>
        public static bool CheckFileAttributes(string path)
        {
            try
            {
                var attributes = File.GetAttributes(path);
                // Visible means neither Hidden nor System is set. For example, a file marked only
                // ReadOnly and Archive passes.
                return (attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0;
            }
            catch (Exception)
            {
                // A missing path, or one whose attributes can't be read, gives false without
                // logging, so such entries are simply not shown.
                return false;
            }
        }
    }
}
