/*
 * Walks the WinINet URL cache one entry at a time. It reads each native record from unmanaged
 * memory and hands non-cookie entries whose Content-Type contains "video" to the caller's handler.
 * A reusable 1024-byte buffer is tried first for each entry. When the API reports that buffer too
 * small, a one-off buffer of the reported size is allocated and freed once that entry is handled.
 * The finally block closes the enumeration handle and frees the buffers even if the handler
 * throws.
 */
using System;
using System.Runtime.InteropServices;

namespace ieCache {
    class IECacheEnumerator {
        public static void PrintCacheEntries(CacheEntryHandler entryHandler) {
            // A null handler returns before any unmanaged memory or cache handle is taken.
            if (entryHandler == null)
                return;            
            
            IntPtr iceBuffer = IntPtr.Zero;            
            IntPtr iceBufferPtr = IntPtr.Zero;
            IntPtr enumHandle = IntPtr.Zero;

            try {
                iceBuffer = Marshal.AllocHGlobal(1024);
                // iceBuffer keeps the reusable block, and iceBufferPtr points at whichever buffer
                // holds the current entry; when the two differ, a larger buffer must be freed.
                iceBufferPtr = iceBuffer;
                UInt32 iceBufferSize = 1024;

                bool success = true;

                enumHandle = WinInetAPI.FindFirstUrlCacheEntry(null, iceBufferPtr, out iceBufferSize);
                if (enumHandle == IntPtr.Zero) {
                    int error = Marshal.GetLastWin32Error();
                    // On this error the API stores the size it needs in iceBufferSize, so the call
                    // is repeated into a buffer of exactly that size.
                    if (error == Win32API.ERROR_INSUFFICIENT_BUFFER) {
                        iceBufferPtr = Marshal.AllocHGlobal((int)iceBufferSize);
                        enumHandle = WinInetAPI.FindFirstUrlCacheEntry(null, iceBufferPtr, out iceBufferSize);
                        if (enumHandle == IntPtr.Zero)
                            success = false;
                    }
                    else if (error == Win32API.ERROR_NO_MORE_ITEMS) {
                        // An empty cache skips the loop entirely.
                        success = false;
                    }
                }

                if (success) {
                    while (true) {
                        WinInetAPI.INTERNET_CACHE_ENTRY_INFO entry 
                            = (WinInetAPI.INTERNET_CACHE_ENTRY_INFO)Marshal.PtrToStructure(iceBufferPtr, typeof(WinInetAPI.INTERNET_CACHE_ENTRY_INFO));

                        // Cookie records and entries without header text are skipped. The
                        // substring test is case-sensitive, so "video/mp4" passes but "Video/MP4"
                        // does not.
                        if ((entry.CacheEntryType & WinInetAPI.COOKIE_CACHE_ENTRY) == 0 && !string.IsNullOrEmpty(entry.lpHeaderInfo)) {
                            var contentType = BrowserCacheHelper.GetHeaderContentType(entry.lpHeaderInfo);

                            if (contentType.Contains("video")) {
                                entryHandler(new CacheEntry(entry.lpszSourceUrlName, contentType, entry.lpszLocalFileName));                                                                        
                            }
                        }

                        // Releases any larger buffer used for the entry just handled and restores
                        // the fixed buffer for the next call.
                        if (iceBufferPtr != iceBuffer && iceBufferPtr != IntPtr.Zero)
                            Marshal.FreeHGlobal(iceBufferPtr);
                        iceBufferPtr = iceBuffer;
                        iceBufferSize = 1024;

                        long res = WinInetAPI.FindNextUrlCacheEntry(enumHandle, iceBufferPtr, out iceBufferSize);
                        // Any result other than 1 is treated as failure.
                        if (res != 1) {
                            int error = Marshal.GetLastWin32Error();
                            if (error == Win32API.ERROR_INSUFFICIENT_BUFFER) {
                                iceBufferPtr = Marshal.AllocHGlobal((int)iceBufferSize);
                                res = WinInetAPI.FindNextUrlCacheEntry(enumHandle, iceBufferPtr, out iceBufferSize);
                                if (res != 1)
                                    break;
                                // Goes back to process the entry now held in the larger buffer
                                // before fetching another.
                                continue;
                            }
                            else if (error == Win32API.ERROR_NO_MORE_ITEMS) {
                                break;
                            }
                        }                        
                    }
                }
            }
            finally {
                if (enumHandle != IntPtr.Zero)
                    WinInetAPI.FindCloseUrlCache(enumHandle);
                // If an exception interrupted an entry, a larger buffer may still be held here; it
                // is freed before the fixed buffer.
                if (iceBufferPtr != iceBuffer && iceBufferPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(iceBufferPtr);
                if (iceBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(iceBuffer);
            }            
        }
    }
}
