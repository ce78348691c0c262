/*
 * Holds Win32 device-change message constants, sequential layouts of the DEV_BROADCAST structures
 * that come with WM_DEVICECHANGE, and a helper that turns a volume unit mask into drive letters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
    /// <summary>
    /// Contains common Win32-API declarations
    /// </summary>
    static class Win32APIWrapper
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;  // for deviceremove
        public const int DBT_DEVTYP_VOLUME = 0x00000002; // drive type is logical volume
        public const int DBTF_MEDIA = 0x0001;
        /// <summary>
        /// unchecked lets the high-bit value 0x80000000 fit into a signed int as a negative number.
        /// </summary>
        public const int WS_POPUP = unchecked((int)0x80000000);


        /// <summary>
        /// Sequential layout keeps the fields in native order, so a message's lParam can be read
        /// into these structs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
            public int dbcv_flags;
        }


        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_HDR
        {
            public int dbch_size;
            public int dbch_devicetype;
            public int dbch_reserved;
        }


        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_HANDLE
        {
            public int dbch_size;
            public int dbch_devicetype;
            public int dbch_reserved;
            public IntPtr dbch_handle;
            public IntPtr dbch_hdevnotify;
            public Guid dbch_eventguid;
            public long dbch_nameoffset;
            public byte dbch_data;
            public byte dbch_data1;
        }



        /// <summary>
        /// Bit 0 is drive A and each higher bit is the next letter; only the low 26 bits are read.
        /// For example, mask 0x14 (binary 10100) sets bits 2 and 4 and yields C and E.
        /// </summary>
        public static List<char> DriveMaskToLetter(int mask)
        {
            List<char> drives = new List<char>();

            for (int i = 0; i < 26; i++)
            {
                if ((mask & 0x1) == 1)
                {
                    int ascii = Convert.ToInt32('A') + i;
                    drives.Add(Convert.ToChar(ascii));
                }
                mask = mask >> 1;
            }
            return drives;
        }  
    }
}
