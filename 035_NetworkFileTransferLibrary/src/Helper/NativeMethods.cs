using System;
using System.IO;
using System.Text;
using IniParser;
using IniParser.Exceptions;
using IniParser.Model;

namespace NetworkFileTransferLibrary.Helper
{
    /// <summary>
    /// The private-profile INI functions that IniStream calls, with the kernel32 contract
    /// (GetPrivateProfileString copies at most nSize - 1 characters and returns the count copied;
    /// WritePrivateProfileString creates the file or section as needed and returns false on
    /// failure), done in managed code over the ini-parser package so they also work off Windows.
    /// Each call reads the file anew; one lock keeps the segment threads from writing at once.
    /// </summary>
    internal static class NativeMethods
    {
        private static readonly object SyncRoot = new object();

        public static int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName)
        {
            string value = null;
            lock (SyncRoot)
            {
                try
                {
                    if (File.Exists(lpFileName))
                    {
                        SectionData section = new FileIniDataParser().ReadFile(lpFileName, Encoding.UTF8).Sections.GetSectionData(lpAppName);
                        if (section != null)
                        {
                            value = section.Keys[lpKeyName];
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!(ex is ParsingException) && !ex.IsIORelatedException())
                    {
                        throw;
                    }
                }
            }

            value = value ?? lpDefault ?? string.Empty;
            if (value.Length > nSize - 1)
            {
                value = value.Substring(0, Math.Max(nSize - 1, 0));
            }

            lpReturnedString.Clear().Append(value);
            return value.Length;
        }

        public static bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
        {
            lock (SyncRoot)
            {
                try
                {
                    var parser = new FileIniDataParser();
                    IniData data = File.Exists(lpFileName) ? parser.ReadFile(lpFileName, Encoding.UTF8) : new IniData();
                    data.Sections.AddSection(lpAppName);
                    data[lpAppName][lpKeyName] = lpString;
                    parser.WriteFile(lpFileName, data, Encoding.UTF8);
                    return true;
                }
                catch (Exception ex)
                {
                    if (!(ex is ParsingException) && !ex.IsIORelatedException())
                    {
                        throw;
                    }

                    return false;
                }
            }
        }
    }
}
