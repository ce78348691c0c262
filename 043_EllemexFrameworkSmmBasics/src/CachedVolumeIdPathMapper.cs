using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NMCoFoundationLib;
using System.IO;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Caching for the mapping between volumes and IO.Paths (based on natmmd's VolumeIdPathMapper)
    /// Its purpose is to eliminate duplicated (sometimes time consuming)
    /// invoke to native library, and also reduce lock contention during high performance query.
    /// The caching stays permanently until DriveDeviceChanged.
    /// </summary>
    internal static class CachedVolumeIdPathMapper
    {
        /// <summary>
        /// All reads and writes of both dictionaries take this lock, so callers on any thread share
        /// one cache.
        /// </summary>
        private static Object syncRoot;

        /// <summary>
        /// Keys are the flattened volume descriptor from StringStringDictToString; values are the
        /// path to that volume.
        /// </summary>
        private static Dictionary<String, String> volumeDescriptorUriCache;
        /// <summary>
        /// Keyed by the path-to-volume string from GetPathToVolFromUri, so every uri on the same
        /// volume shares one entry.
        /// </summary>
        private static Dictionary<String, VolumePathInfo> localPathVolumePathInfoCache;

        static CachedVolumeIdPathMapper()
        {
            syncRoot = new object();
            volumeDescriptorUriCache = new Dictionary<String, String>();
            localPathVolumePathInfoCache = new Dictionary<String, VolumePathInfo>();

            //clear cache when drive changed
            DriveDeviceMonitor.Instance.DriveDeviceChangedEvent += new EventHandler<DriveDeviceEventArgs>(DriveDeviceChanged);
        }

        /// <summary>
        /// Simply clear the cache.
        /// </summary>
        public static void DriveDeviceChanged(object sender, DriveDeviceEventArgs args)
        {
            // Any drive change empties both caches, so the next lookup asks the native mapper
            // again.
            Clear();
        }

        public static string StringStringDictToString(INMCFConstStringStringDictionary ssd)
        {
            StringBuilder sb = new StringBuilder();
            // The enumerator is a COM object and is released after the loop; an exception inside
            // the loop skips that release.
            INMCFStringStringDictionaryEnumerator e = ssd.GetEnumerator();
            while (e.MoveNext())
            {
                sb.Append(e.GetKey());
                // Separator characters join keys and values into one cache key; two descriptors
                // with the same pairs in the same order give the same key.
                sb.Append("ä");
                sb.Append(e.GetValue());
                sb.Append("öö");
            }

            if (System.Runtime.InteropServices.Marshal.IsComObject(e))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(e);
            return sb.ToString();
        }

        public static String FindPathToVolume(INMCFConstStringStringDictionary volumeDescriptor)
        {
            String pathToVolume = null;

            String strDesp = StringStringDictToString(volumeDescriptor);
            // The native lookup runs inside the lock, so concurrent misses wait rather than
            // calling the native library twice.
            lock (syncRoot)
            {
                if (!volumeDescriptorUriCache.TryGetValue(strDesp, out pathToVolume))
                {
                    pathToVolume = VolumeIdPathMapper.FindPathToVolume(volumeDescriptor);
                    // Add cannot throw on duplicates here because the miss check and the insert
                    // happen under the same lock.
                    volumeDescriptorUriCache.Add(strDesp, pathToVolume);
                }
            }
            return pathToVolume;
        }

        /// <summary>
        /// All volumes (internal, network, removable, mtp...) supported by this library
        /// It's because for removable/network, the mount path always contain guid or drive letter
        /// Can not assign only one priority key for this to work.
        /// </summary>
        public static VolumePathInfo GetVolumeAndPathInfo(Uri uri)
        {
            // Computed outside the lock; it may throw VolumeIdPathMapperException for a non-file
            // uri with fewer than two segments.
            String pathToVolume = GetPathToVolFromUri(uri);
            VolumePathInfo volPathInfo;
            lock (syncRoot)
            {
                if (!localPathVolumePathInfoCache.TryGetValue(pathToVolume, out volPathInfo))
                {
                    volPathInfo = VolumeIdPathMapper.GetVolumeAndPathInfo(uri);
                    // PathOnVolume belongs to this one uri, so it is cleared before the info is
                    // shared by every uri on the volume.
                    volPathInfo.PathOnVolume = null;

                    localPathVolumePathInfoCache.Add(pathToVolume, volPathInfo);
                }
            }

            return volPathInfo;
        }

        public static void Clear()
        {
            lock (syncRoot)
            {
                volumeDescriptorUriCache.Clear();
                localPathVolumePathInfoCache.Clear();
            }
        }

        /// <summary>
        /// Depending on the type of volume, the algorithm to find path to volume and path on volume
        /// are very different, e.g. we can not get path/driveindex of internal.
        /// So we also use schema to show which type of volume it is, and return differnt path infos.
        /// </summary>
        internal static String GetPathToVolFromUri(Uri uri)
        {
            // The scheme prefix keeps volumes of different types apart even when the rest of the
            // key matches.
            String ret = uri.Scheme + Uri.SchemeDelimiter;
            if (uri.IsFile && !uri.IsUnc)
            {
                ret += @"/";
                ret += System.IO.Path.GetPathRoot(uri.LocalPath);
            }
            else
            {
                ret += uri.Host; //the "unc" server name

                if (uri.Segments.Length >= 2)
                {
                    ret += uri.Segments[1]; //the root, e.g. 'Users', 'G'
                    if (uri.Segments.Length >= 3)
                    {
                        ret += uri.Segments[2]; //the first dir under the root, e.g. 'Ellemex', 'Renesas-3.apk'
                    }
                }
                else
                {
                    throw new VolumeIdPathMapperException("Invalid uri path");
                }
            }

            return ret;
        }

        internal static Boolean IsPathToVolumeExisted4Test(Uri uri)
        {
            String pathToVolume = GetPathToVolFromUri(uri);
            lock (syncRoot)
            {
                // A volume counts as cached if either dictionary refers to it.
                return localPathVolumePathInfoCache.ContainsKey(pathToVolume)
                    || volumeDescriptorUriCache.Any(kvPair => kvPair.Value == pathToVolume);
            }
        }

        internal static void AddPathToVolume4Test(Uri uri, VolumePathInfo vInfo)
        {
            String pathToVolume = GetPathToVolFromUri(uri);
            lock (syncRoot)
            {
                localPathVolumePathInfoCache[pathToVolume] = vInfo;
                volumeDescriptorUriCache[CachedVolumeIdPathMapper.StringStringDictToString(vInfo.VolumeInfo)] = pathToVolume;
            }
        }

        /// <summary>
        /// Read without the lock, so the sum can be off by a concurrent change.
        /// </summary>
        internal static int Count
        {
            get { return localPathVolumePathInfoCache.Count + volumeDescriptorUriCache.Count; }
        }
    }
}
