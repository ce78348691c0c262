// Stand-in for the native NMDataServices component's COM interop: a mass-storage device of the device
// connector's namespace "usb://": a removable drive of this machine, or a folder named in the
// environment variable NMDEVS_DEVICE_FOLDERS (paths separated by the system's path separator; unset by
// default). Its one volume is the drive or folder; its id, the host of its URI "usb://id/", is taken
// from that path, so the device keeps it from one start to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace NMDataServicesLib
{
    internal class NMDSMassStorageDevice
    {
        private NMDSMassStorageDevice(string path, string name)
        {
            Name = name;
            VolumeUri = new Uri(path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).AbsoluteUri;
            using (var sha1 = SHA1.Create())
            {
                Id = BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(VolumeUri)), 0, 8).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        internal string Id { get; private set; }

        internal string Name { get; private set; }

        internal string Uri
        {
            get { return "usb://" + Id + "/"; }
        }

        internal string VolumeUri { get; private set; }

        /// <summary>
        /// The devices present now: the ready removable drives, then the named folders that exist.
        /// </summary>
        internal static IList<NMDSMassStorageDevice> FindAll()
        {
            var drives = DriveInfo.GetDrives()
                .Where(drive => drive.DriveType == DriveType.Removable && drive.IsReady)
                .Select(drive => new NMDSMassStorageDevice(drive.RootDirectory.FullName, string.IsNullOrEmpty(drive.VolumeLabel) ? drive.Name : drive.VolumeLabel));
            var folders = (Environment.GetEnvironmentVariable("NMDEVS_DEVICE_FOLDERS") ?? string.Empty)
                .Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(folder => Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar))
                .Where(Directory.Exists)
                .Select(folder => new NMDSMassStorageDevice(folder, Path.GetFileName(folder)));
            return drives.Concat(folders).ToList();
        }
    }
}
