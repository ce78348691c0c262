/*
 * Holds Win32 error codes, compared against Marshal.GetLastWin32Error, and the FILETIME layout
 * embedded in cache entry records.
 */
using System;

namespace ieCache {    
    public sealed class Win32API {
        public const int ERROR_SUCCESS = 0x0;
        public const int ERROR_FILE_NOT_FOUND = 0x2;
        public const int ERROR_ACCESS_DENIED = 0x5;
        public const int ERROR_INSUFFICIENT_BUFFER = 0x7a;
        public const int ERROR_NO_MORE_ITEMS = 0x103;

        public struct FILETIME {
            public UInt32 dwLowDateTime;
            public UInt32 dwHighDateTime;
        };

        /// <summary>
        /// The private constructor prevents instances of this constant holder.
        /// </summary>
        private Win32API() { }
    }
}
