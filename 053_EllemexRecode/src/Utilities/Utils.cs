using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// File, folder and installation helpers.
    /// </summary>
    public static class Utils
    {
        private const uint SHGFI_TYPENAME = 0x400;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        /// <summary>
        /// The name the shell gives the type of the file (e.g. "MP4 Video"); the extension in
        /// capitals when the shell gives none.
        /// </summary>
        public static string GetShellFileTypeName(string fileName)
        {
            try
            {
                var info = new NativeMethods.SHFILEINFO();
                NativeMethods.SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES);
                if (!string.IsNullOrEmpty(info.szTypeName))
                {
                    return info.szTypeName;
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
            return Path.GetExtension(fileName ?? string.Empty).TrimStart('.').ToUpperInvariant();
        }

        /// <summary>
        /// The size of all files in the folder and its subfolders.
        /// </summary>
        public static long Size(this DirectoryInfo directory)
        {
            long size = 0;
            foreach (var file in directory.GetFiles())
            {
                size += file.Length;
            }
            foreach (var subdirectory in directory.GetDirectories())
            {
                size += Size(subdirectory);
            }
            return size;
        }

        /// <summary>
        /// The folder of a file path.
        /// </summary>
        public static string GetFilePathByFullPath(string fullPath)
        {
            return Path.GetDirectoryName(fullPath);
        }

        /// <summary>
        /// The kind of drive the path is on when it is a hard disk (fixed, removable or network);
        /// null for optical drives and paths without a drive.
        /// </summary>
        public static DriveType? IsHddPath(string path)
        {
            try
            {
                var root = Path.GetPathRoot(path);
                if (string.IsNullOrEmpty(root))
                {
                    return null;
                }
                var type = new DriveInfo(root).DriveType;
                return type == DriveType.Fixed || type == DriveType.Removable || type == DriveType.Network ? type : (DriveType?)null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// The folder of Recode's log files, made when it is not there.
        /// </summary>
        public static string GetUserLogFolderPath()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                      "Ellemex", "Ellemex 12", "Ellemex Recode", "Logs");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The path of the MiniHub media browser, installed beside Recode.
        /// </summary>
        public static string GetEllemexMiniHubFullPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MiniHub.exe");
        }

        public static bool IsEllemexMiniHubInstalled()
        {
            return File.Exists(GetEllemexMiniHubFullPath());
        }

        /// <summary>
        /// The file name of the installed Kwik Media browser, from its App Paths registration;
        /// empty when it is not installed.
        /// </summary>
        public static string GetKwikMediaFileName()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\KwikMedia.exe"))
                {
                    var path = key != null ? key.GetValue(null) as string : null;
                    return string.IsNullOrEmpty(path) ? string.Empty : Path.GetFileName(path);
                }
            }
            catch (System.Security.SecurityException)
            {
                return string.Empty;
            }
        }
    }
}
