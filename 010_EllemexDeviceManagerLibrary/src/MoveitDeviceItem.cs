using System;
using System.Collections.Generic;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// The device item the device manager lists. The paths seen on all devices (files, and
    /// folders with a trailing "/") are kept in one dictionary that the file events keep current.
    /// </summary>
    public class MoveitDeviceItem : DeviceItem
    {
        static readonly HashSet<string> pathDictionary = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public MoveitDeviceItem(Uri deviceUri, bool isVirtual)
            : base(deviceUri, isVirtual)
        {
        }

        /// <summary>
        /// Adds the path (isAdd true) or removes it.
        /// </summary>
        public static void UpdatePathDictionary(string path, bool isAdd)
        {
            lock (pathDictionary)
            {
                if (isAdd)
                {
                    pathDictionary.Add(path);
                }
                else
                {
                    pathDictionary.Remove(path);
                }
            }
        }

        public static bool IsPathExistInDictionary(string path)
        {
            lock (pathDictionary)
            {
                return pathDictionary.Contains(path);
            }
        }
    }
}
