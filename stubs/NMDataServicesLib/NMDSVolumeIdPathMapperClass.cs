// Stand-in for the native NMDataServices component's COM interop: the NMDSVolumeIdPathMapper coclass.
// Only volumes of the local file system are looked up here: the volume of a local file URI is the
// root of its path ("C:\" on Windows, "/" elsewhere), described by its provider, root path and
// label, and reached under the path to volume "file:///C:" (or "file://"). Two descriptors
// match (native score 3) when they name the same root and surely mismatch (-3) otherwise. Every other
// URI (network shares, devices, other schemes) fails with the COM error of an unregistered
// component, which the callers wrap as VolumeIdPathMapperException/SmmException.
using System;
using System.IO;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public class NMDSVolumeIdPathMapperClass : INMDSVolumeIdPathMapper
    {
        private const string RootPathKey = "NMDS.Vid.RootPath";
        private const int ScorePerfectMatch = 3;
        private const int ScoreSureMismatch = -3;

        public void FindMatchingAvailableVolumes(INMCFConstStringStringDictionary volumeDescriptor, out NMDSFoundVolumeInfoList foundVolumes)
        {
            string root = volumeDescriptor.GetValue(RootPathKey);
            var list = new NMDSFoundVolumeInfoListClass();
            if (Directory.Exists(root))
                list.Add(new NMDSFoundVolumeInfoClass(PathToVolume(root), ScorePerfectMatch));
            foundVolumes = list;
        }

        public void CompareVolumeDescriptors(INMCFConstStringStringDictionary left, INMCFConstStringStringDictionary right, ref NMDS_VOLUME_MATCHING_INFO score)
        {
            bool sameRoot = string.Equals(left.GetValue(RootPathKey), right.GetValue(RootPathKey), StringComparison.OrdinalIgnoreCase);
            score.iScore = sameRoot ? ScorePerfectMatch : ScoreSureMismatch;
        }

        public void GetVolumeAndPathInfoForUri(string uri, int flags, out INMCFStringStringDictionary volumeInfo, ref string pathToVolume, ref string pathOnVolume)
        {
            Uri fileUri;
            if (!Uri.TryCreate(uri, UriKind.Absolute, out fileUri) || !fileUri.IsFile || fileUri.IsUnc)
                throw NMDataServicesNotAvailable.Create();

            string root = Path.GetPathRoot(fileUri.LocalPath);
            string rootUri = PathToVolume(root);
            if (string.IsNullOrEmpty(root) || !fileUri.AbsoluteUri.StartsWith(rootUri, StringComparison.OrdinalIgnoreCase))
                throw NMDataServicesNotAvailable.Create();

            string label = root;
            try
            {
                label = new DriveInfo(root).VolumeLabel;
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            var info = new NMCFStringStringDictionaryClass();
            info.SetValue("NMDS.Vid.Provider", "LocalFS");
            info.SetValue(RootPathKey, root);
            info.SetValue("NMDS.Vid.VolumeName", label);

            volumeInfo = info;
            pathToVolume = rootUri;
            pathOnVolume = fileUri.AbsoluteUri.Substring(rootUri.Length);
        }

        /// <summary>
        /// The file URI of a root without its last slash, so that the path to volume followed by a
        /// path on the volume ("/dir/file") is the file's URI.
        /// </summary>
        private static string PathToVolume(string root)
        {
            string rootPart = root.Replace('\\', '/').TrimEnd('/');
            return "file://" + (rootPart.Length > 0 ? "/" + rootPart : string.Empty);
        }
    }
}
