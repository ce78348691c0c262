/*
 * Static front for one COM volume mapper, created during type initialization after
 * UriAccessFactory.Initialize checks the thread apartment. It splits a URI into volume
 * information, root and path on volume. It also picks the best available mount root for a
 * descriptor and scores two descriptors against each other. COM failures from the mapper calls are
 * rewrapped as VolumeIdPathMapperException naming the failing operation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DeviceConnectorLib;
using NMCoFoundationLib;
using NMDataServicesLib;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Filled by GetVolumeAndPathInfo with the volume properties, the root the URI maps to and the
    /// escaped remainder of the URI.
    /// </summary>
    internal struct VolumePathInfo
    {
        public INMCFStringStringDictionary VolumeInfo;
        public string PathToVolume;
        public string PathOnVolume;

        public string PathOnVolumeUnescaped
        {
            get
            {
                // Decodes percent escapes, for example "/My%20File.txt" to "/My File.txt".
                // UnescapeDataString throws ArgumentNullException when PathOnVolume is null, as in
                // a default struct.
                return Uri.UnescapeDataString(PathOnVolume);
            }
        }
    }

    public static class VolumeIdPathMapper
    {
        /// <summary>
        /// Created once; a creation failure is logged and rethrown, and it reaches callers as
        /// TypeInitializationException.
        /// </summary>
        static INMDSVolumeIdPathMapper instance = CreateInstance();

        private static INMDSVolumeIdPathMapper CreateInstance()
        {
            // Runs the apartment assert before the first COM object is created.
            UriAccessFactory.Initialize();

            try
            {
                return new NMDSVolumeIdPathMapperClass();
            }
            catch (Exception ex)
            {
                Logger.Error("NMDSVolumeIdPathMapperClass creation failed!\n" + ex.ToString());
                throw;
            }
        }

        #region Drive info

        /// <summary>
        /// Gets the full path name where a file system volume is mounted,
        /// given a volume descriptor with full or partial info about some volume.
        /// </summary>
        /// <param name="volumeDescriptor"></param>
        /// <returns></returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "To make this invariant check we need an extra COM call.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        public static string FindPathToVolume(INMCFConstStringStringDictionary volumeDescriptor)
        {
            NMDSFoundVolumeInfoList nmFoundVolumes = FindMatchingAvailableVolumes(volumeDescriptor);
            
            // Starts empty with a sentinel of -999, so an empty list, or one whose scores are all
            // at or below -999, yields "".
            string ret = "";
            NMDS_VOLUME_MATCHING_INFO highestScore = new NMDS_VOLUME_MATCHING_INFO();
            highestScore.iScore = -999;

            uint cnt = 0;
            #region IMPL
            // workaround: Explicit call, because of bug in magic cast stuff.
            ((INMDSFoundVolumeInfoList)nmFoundVolumes).GetCount(out cnt);

            for (uint i = (uint)0; i < cnt; i++)
            {
                NMDSFoundVolumeInfo nmFoundVolume;
                ((INMDSFoundVolumeInfoList)nmFoundVolumes).GetVolumeInfo((uint)i, out nmFoundVolume);
                string root = "";
                NMDS_VOLUME_MATCHING_INFO scores = new NMDS_VOLUME_MATCHING_INFO();

                // workaround: Explicit call, because of bug in magic cast stuff.
                ((INMDSFoundVolumeInfo)nmFoundVolume).GetData(ref root, ref scores);
                // The comparison is strictly greater, so among equal scores the first root wins.
                // Example: scores 10, 30, 30 return the second root.
                if (scores.iScore > highestScore.iScore)
                {
                    ret = root;
                    highestScore = scores;
                }
            }
            return ret;
            #endregion
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        public static NMDSFoundVolumeInfoList FindMatchingAvailableVolumes(INMCFConstStringStringDictionary vd)
        {
            if (vd == null)
            {
                throw new ArgumentNullException("vd");
            }

            // The list built here is replaced by the out argument of the mapper call.
            NMDSFoundVolumeInfoList nmFoundVolumes = new NMDSFoundVolumeInfoListClass();
            try
            {
                instance.FindMatchingAvailableVolumes(vd, out nmFoundVolumes);
            }
            catch (Exception ex)
            {
                if (ex.IsComException())
                {
                    throw new VolumeIdPathMapperException("FindMatchingAvailableVolumes", ex);
                }
            }
            return nmFoundVolumes;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Assuming catching the argument-data-type be irrelevant.")]
        public static string GetRootPath(Uri volumeUri)
        {
            return GetVolumeAndPathInfo(volumeUri).PathToVolume;
        }

        public static Uri TranslateToFileUri(Uri volumeUri)
        {
            // Called outside the try, so a null URI or a mapper failure still throws.
            VolumePathInfo volumePathInfo = GetVolumeAndPathInfo(volumeUri);

            try
            {
                // The root is upper-cased with the current culture before being combined.
                string rootPath = volumePathInfo.VolumeInfo.GetValue(
                    "NMDS.Vid.RootPath").ToUpper(CultureInfo.CurrentCulture);

                if (!String.IsNullOrEmpty(rootPath))
                {
                    // The unescaped path on volume is resolved as a relative URI against the root
                    // URI, using standard relative-reference rules.
                    return new Uri(new Uri(rootPath), new Uri(volumePathInfo.PathOnVolumeUnescaped, UriKind.Relative));
                }
            }
            catch (Exception ex)
            {
                // COM errors and unparsable URIs give null, as does an empty root; other
                // exceptions propagate.
                if (!ex.IsComException() && !(ex is UriFormatException))
                {
                    throw;
                }
            }
            return null;
        }

        #endregion

        #region ID Path Mapper

        /// <summary>
        /// Need to analyse the result.
        /// If it does handle for LocalFS a scoring greater NoMatch for e.g. D:\ and C:\ which do represent the same drive.
        /// we definitely do have a problem with identifying LocalFS the proper way.
        /// Because the LocalFS Provider is named to e.g. NMDSFSProviderCdRead.dll it cannot detect to be "LocalFS".
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Argument 'other' is validated.")]
        public static MatchingScore CompareVolumeDescriptors(
            INMCFConstStringStringDictionary left,
            INMCFConstStringStringDictionary right)
        {
            if (left == null)
            {
                throw new ArgumentNullException("left");
            }

            if (right == null)
            {
                throw new ArgumentNullException("right");
            }

            var score = new NMDS_VOLUME_MATCHING_INFO();
            // Sentinel score passed by reference; the mapper writes its result into it.
            score.iScore = -999;
            try
            {
                instance.CompareVolumeDescriptors(left, right, ref score);
            }
            catch (Exception ex)
            {
                if (ex.IsComException())
                {
                    throw new VolumeIdPathMapperException("CompareVolumeDescriptor", ex);
                }
                throw; // Rethrow - leave the exception the exact same way.
            }
            // Cast directly, so the mapper's integer scale must line up with the MatchingScore
            // values.
            return (MatchingScore)score.iScore;
        }

        #endregion

        #region support helpers

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Assuming catching the argument-data-type be irrelevant.")]
        internal static INMCFStringStringDictionary GetVolumeInfo(Uri volumeUri)
        {
            // Keeps only the volume properties and discards the root and path parts.
            return GetVolumeAndPathInfo(volumeUri).VolumeInfo;
        }

        /// <summary>
        /// Same functionality as GetVolumeInfo, but will also return the part of the Uri where File path is known.
        /// </summary>
        /// <param name="volumeUri"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        internal static VolumePathInfo GetVolumeAndPathInfo(Uri volumeUri)
        {
            if (volumeUri == null)
            {
                throw new ArgumentNullException("volumeUri");
            }

            VolumePathInfo volumePathInfo = new VolumePathInfo();
            string pathOnVolume = String.Empty;
            try
            {
                // Sends the absolute, escaped form of the URI; the flag 0 states that nothing is
                // known about the URI.
                instance.GetVolumeAndPathInfoForUri(
                    volumeUri.AbsoluteUri,
                    //we don't know anything about the uri "NMDS_ROOTPATH_EXISTS"
                    0,
                    out volumePathInfo.VolumeInfo,
                    ref volumePathInfo.PathToVolume,
                    ref pathOnVolume
                );
            }
            catch (Exception ex)
            {
                if (ex.IsComException())
                {
                    throw new VolumeIdPathMapperException("GetVolumeAndPathInfoForUri", ex);
                }
                throw; // Rethrow - leave the exception the exact same way.
            }
            // The path is read through a local that starts empty and is copied in only after a
            // successful call; on an exception nothing is returned.
            volumePathInfo.PathOnVolume = pathOnVolume;
            return volumePathInfo;
        }
        #endregion
    }
}
