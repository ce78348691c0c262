/*
 * Declares P/Invoke bindings to the wininet.dll URL cache functions and the
 * INTERNET_CACHE_ENTRY_INFO layout they fill into buffers the caller allocates. Every import sets
 * the last error, so failures can be read with Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace ieCache {
    public sealed class WinInetAPI {
        /// <summary>
        /// Bit flags tested against CacheEntryType to recognise cookie and history records.
        /// </summary>
        public static readonly int COOKIE_CACHE_ENTRY = 0x00100000;
        public static readonly int URLHISTORY_CACHE_ENTRY = 0x00200000;

        /// <summary>
        /// Field order mirrors the native record so Marshal.PtrToStructure can read it. The string
        /// fields are pointers to text stored after the fixed part in the same buffer, which is why
        /// an entry can need more than the struct's size. With the default ANSI marshalling they
        /// are read as narrow strings.
        /// </summary>
        public struct INTERNET_CACHE_ENTRY_INFO {
            public UInt32 dwStructSize;
            public string lpszSourceUrlName;    
            public string lpszLocalFileName;    
            public UInt32 CacheEntryType;
            public UInt32 dwUseCount;
            public UInt32 dwHitRate;
            public UInt32 dwSizeLow;
            public UInt32 dwSizeHigh;
            public Win32API.FILETIME LastModifiedTime;
            public Win32API.FILETIME ExpireTime;
            public Win32API.FILETIME LastAccessTime;
            public Win32API.FILETIME LastSyncTime;
            public string lpHeaderInfo;
            public UInt32 dwHeaderInfoSize;
            public string lpszFileExtension;
            public UInt32 dwExemptDelta;
        }

        private WinInetAPI() { }

        [DllImport("wininet.dll", SetLastError = true, EntryPoint = "FindCloseUrlCache")]
        public static extern long FindCloseUrlCache(IntPtr hEnumHandle);

        [DllImport("wininet.dll", SetLastError = true, EntryPoint = "FindFirstUrlCacheEntry")]
        public static extern IntPtr FindFirstUrlCacheEntry(string lpszUrlSearchPattern, IntPtr lpFirstCacheEntryInfo, out UInt32 lpdwFirstCacheEntryInfoBufferSize);
        
        /// <summary>
        /// The native BOOL comes back as int, and the public wrapper below widens it to long;
        /// callers treat only 1 as success.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, EntryPoint = "FindNextUrlCacheEntry")]
        private static extern int FindNextUrlCacheEntryNative(IntPtr hEnumHandle, IntPtr lpNextCacheEntryInfo, out UInt32 lpdwNextCacheEntryInfoBufferSize);

        /// <summary>
        /// Passes the arguments through unchanged, so the size written by the native call reaches
        /// the caller's out parameter.
        /// </summary>
        public static long FindNextUrlCacheEntry(IntPtr hEnumHandle, IntPtr lpNextCacheEntryInfo, out UInt32 lpdwNextCacheEntryInfoBufferSize) {
            return FindNextUrlCacheEntryNative(hEnumHandle, lpNextCacheEntryInfo, out lpdwNextCacheEntryInfoBufferSize);
        }

        [DllImport("wininet.dll", SetLastError = true, EntryPoint = "ReadUrlCacheEntryStream")]
        public static extern IntPtr ReadUrlCacheEntryStream(IntPtr hUrlCacheStream, UInt32 dwLocation, IntPtr lpBuffer, out UInt32 lpdwLen, UInt32 dwReserved);

        [DllImport("wininet.dll", SetLastError = true, EntryPoint = "UnlockUrlCacheEntryStream")]
        public static extern long UnlockUrlCacheEntryStream(IntPtr hUrlCacheStream, UInt32 dwReserved);        
    }
}
