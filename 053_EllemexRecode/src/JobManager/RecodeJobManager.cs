using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Ellemex.License;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// The devices and profiles, and the saved job stack. The master profiles and their devices
    /// come from the profile database that ships with Recode (RecodeProfiles.xml); the devices and
    /// profiles the user made, and the job stack, are kept in the user's Recode folder
    /// (%APPDATA%\Ellemex\Ellemex 12\Ellemex Recode).
    /// </summary>
    public class RecodeJobManager
    {
        private const string UserProfilesFileName = "RecodeBaseProfileUser.xml";
        private const string JobsFileName = "RecodeJobs.xml";
        /// <summary>
        /// The database is read once per process, on first use, and is shared by every manager and
        /// by the static lookups.
        /// </summary>
        private static readonly Lazy<ProfileDatabase> Database = new Lazy<ProfileDatabase>(ProfileDatabase.Load);

        private readonly List<RecodeBaseProfile> _allBaseProfiles = new List<RecodeBaseProfile>();

        public RecodeJobManager(IApplicationLicense license)
        {
            AllDevices = new ObservableCollection<RecodeDevice>();
            var database = Database.Value;
            IsLoaded = database.IsLoaded;

            foreach (var master in database.Devices)
            {
                // Each manager gets its own device objects, so profiles the user adds to them
                // never reach the shared database devices; the profile objects themselves are
                // shared.
                var device = new RecodeDevice { GUID = master.GUID, Name = master.Name, PreselectedProfileGUID = master.PreselectedProfileGUID };
                foreach (var profile in master.BaseProfiles)
                {
                    device.BaseProfiles.Add(profile);
                }
                AllDevices.Add(device);
            }
            // Master profiles come first and the lookups take the first match by GUID, so a master
            // wins over a user profile with the same GUID.
            _allBaseProfiles.AddRange(database.Profiles);
            // This must come after the devices are filled, because user devices and profiles are
            // attached to the devices found by GUID.
            LoadUserProfiles();
        }

        /// <summary>
        /// Whether the profile database could be read.
        /// </summary>
        public bool IsLoaded { get; private set; }

        public ObservableCollection<RecodeDevice> AllDevices { get; private set; }

        public IEnumerable<RecodeBaseProfile> AllBaseProfiles
        {
            get { return _allBaseProfiles; }
        }

        /// <summary>
        /// What is done when the stack has finished (a RecodeShutDown value); saved with the jobs.
        /// </summary>
        public int ShutDown { get; set; }

        /// <summary>
        /// The folder of the user's Recode data.
        /// </summary>
        public static string UserDataFolder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                    "Ellemex", "Ellemex 12", "Ellemex Recode");
            }
        }

        /// <summary>
        /// The master profile of a profile: the profile of the database it was made from (its
        /// ParentGUID), or the profile itself when it is a master; null when none is known.
        /// </summary>
        public static RecodeBaseProfile GetMasterProfile(RecodeBaseProfile profile)
        {
            if (profile == null)
            {
                return null;
            }
            // A master has an empty ParentGUID. The match ignores case.
            string guid = string.IsNullOrEmpty(profile.ParentGUID) ? profile.GUID : profile.ParentGUID;
            return Database.Value.Profiles.FirstOrDefault(p => string.Equals(p.GUID, guid, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The master profile that new custom profiles are made from.
        /// </summary>
        public static RecodeBaseProfile GetCustomProfile()
        {
            var database = Database.Value;
            return database.Profiles.FirstOrDefault(p => string.Equals(p.GUID, database.CustomProfileGUID, StringComparison.OrdinalIgnoreCase));
        }

        public RecodeDevice GetDeviceByName(string name)
        {
            // The name is matched exactly, case included, while IsUniqueDeviceName ignores case.
            return AllDevices.FirstOrDefault(d => d.Name == name);
        }

        public RecodeBaseProfile GetProfileByGUID(string guid)
        {
            return _allBaseProfiles.FirstOrDefault(p => string.Equals(p.GUID, guid, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsUniqueDeviceName(string name)
        {
            return !AllDevices.Any(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsUniqueProfileName(string name)
        {
            // Only ProfileName is compared, not LocalizedProfileName.
            return !_allBaseProfiles.Any(p => string.Equals(p.ProfileName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Makes a device of the user with the name.
        /// </summary>
        public RecodeDevice GetNewDevice(string name)
        {
            // LoadUserProfiles matches device GUIDs case-sensitively, so the upper-case form
            // written here is the form that must be found again.
            var device = new RecodeDevice { GUID = Guid.NewGuid().ToString().ToUpperInvariant(), Name = name, IsUserDefined = true };
            AllDevices.Add(device);
            return device;
        }

        /// <summary>
        /// Makes a profile of the user for the device with the settings of the template; its master
        /// is the template's master.
        /// </summary>
        public RecodeBaseProfile GetNewProfile(string name, RecodeBaseProfile template, RecodeDevice device)
        {
            if (template == null || device == null)
            {
                return null;
            }
            var profile = new RecodeBaseProfile();
            profile.CopyFrom(template);
            profile.GUID = Guid.NewGuid().ToString().ToUpperInvariant();
            // ParentGUID always names a master and never a user profile, so a copy of a copy
            // points to the same master as the first copy.
            profile.ParentGUID = string.IsNullOrEmpty(template.ParentGUID) ? template.GUID : template.ParentGUID;
            profile.ProfileName = name;
            // Cleared so the template's localized name does not carry over to the copy.
            profile.LocalizedProfileName = null;
            profile.DeviceGUID = device.GUID;
            profile.IsUserDefined = true;
            profile.IsAvailable = true;
            device.BaseProfiles.Add(profile);
            _allBaseProfiles.Add(profile);
            return profile;
        }

        /// <summary>
        /// Removes a device of the user with its profiles.
        /// </summary>
        public void DeleteDevice(RecodeDevice device)
        {
            // Only user devices are removed; null and database devices are ignored.
            if (device == null || !device.IsUserDefined)
            {
                return;
            }
            // The device's profiles also leave the flat list, or they would still be found by GUID
            // and saved.
            foreach (var profile in device.BaseProfiles)
            {
                _allBaseProfiles.Remove(profile);
            }
            AllDevices.Remove(device);
        }

        /// <summary>
        /// Removes a profile of the user.
        /// </summary>
        public void DeleteProfile(RecodeBaseProfile profile)
        {
            if (profile == null || !profile.IsUserDefined)
            {
                return;
            }
            _allBaseProfiles.Remove(profile);
            // The profile is taken out of every device, since nothing here records which device
            // holds it.
            foreach (var device in AllDevices)
            {
                device.BaseProfiles.Remove(profile);
            }
        }

        /// <summary>
        /// Writes the user's devices and profiles to the user's profile file.
        /// </summary>
        public void SaveProfiles()
        {
            var profiles = new XElement("BaseProfiles");
            var devices = new XElement("Devices");
            foreach (var device in AllDevices)
            {
                var userProfiles = device.BaseProfiles.Where(p => p.IsUserDefined).ToList();
                // User devices are always written. Database devices are written only when they
                // hold user profiles or carry a user-selected profile, which is all
                // LoadUserProfiles needs to restore.
                if (!device.IsUserDefined && userProfiles.Count == 0 && string.IsNullOrEmpty(device.UserSelectedProfileGUID))
                {
                    continue;
                }
                devices.Add(new XElement("Device",
                    new XAttribute("GUID", device.GUID),
                    new XAttribute("Name", device.Name),
                    new XAttribute("UserDefined", device.IsUserDefined),
                    new XAttribute("UserSelectedProfile", device.UserSelectedProfileGUID ?? string.Empty)));
                foreach (var profile in userProfiles)
                {
                    var node = profile.SaveToNode();
                    // DeviceGUID is taken from the holding device, so loading attaches the profile
                    // back to it.
                    node.SetAttributeValue("DeviceGUID", device.GUID);
                    profiles.Add(node);
                }
            }
            Save(new XElement("RecodeBaseProfileUser", profiles, devices), UserProfilesFileName);
        }

        /// <summary>
        /// The saved job stack, in its order; empty when none was saved.
        /// </summary>
        public IEnumerable<RecodeJobContainer> LoadJobs()
        {
            var root = Load(JobsFileName);
            var result = new List<RecodeJobContainer>();
            if (root == null)
            {
                return result;
            }
            // A missing attribute gives 0, the value of RecodeShutDown.Nothing.
            ShutDown = (int?)root.Attribute("ShutDown") ?? 0;
            foreach (var container in root.Elements("JobContainer"))
            {
                var jobNode = container.Element("Job");
                // A container without a Job element is skipped along with its embedded jobs.
                if (jobNode == null)
                {
                    continue;
                }
                // Jobs find their devices by name through GetDeviceByName, so the devices must be
                // loaded before the jobs, as the constructor does.
                result.Add(new RecodeJobContainer(
                    RecodeJob.LoadFromNode(jobNode, GetDeviceByName),
                    container.Elements("EmbeddedJob").Select(e => RecodeJob.LoadFromNode(e, GetDeviceByName))));
            }
            return result;
        }

        /// <summary>
        /// Writes the job stack, each job with its embedded jobs, in the order given.
        /// </summary>
        public void SaveJobs(IEnumerable<RecodeJobContainer> containers)
        {
            var root = new XElement("RecodeJobs", new XAttribute("ShutDown", ShutDown));
            foreach (var container in containers)
            {
                var node = new XElement("JobContainer", container.Job.SaveToNode("Job"));
                foreach (var embedded in container.EmbeddedJobs)
                {
                    node.Add(embedded.SaveToNode("EmbeddedJob"));
                }
                root.Add(node);
            }
            Save(root, JobsFileName);
        }

        private void LoadUserProfiles()
        {
            var root = Load(UserProfilesFileName);
            if (root == null)
            {
                return;
            }
            foreach (var deviceNode in root.Elements("Devices").Elements("Device"))
            {
                string name = (string)deviceNode.Attribute("Name") ?? string.Empty;
                // The GUID is matched exactly, case included.
                var device = AllDevices.FirstOrDefault(d => d.GUID == (string)deviceNode.Attribute("GUID"));
                if (device == null)
                {
                    // An unknown GUID becomes a user device; a missing GUID is saved as an empty
                    // string.
                    device = new RecodeDevice { GUID = (string)deviceNode.Attribute("GUID") ?? string.Empty, Name = name, IsUserDefined = true };
                    AllDevices.Add(device);
                }
                // Set on database devices too. A missing attribute gives null.
                device.UserSelectedProfileGUID = (string)deviceNode.Attribute("UserSelectedProfile");
            }
            foreach (var profileNode in root.Elements("BaseProfiles").Elements("BaseProfile"))
            {
                // Everything in this file is a user profile, whatever the node says.
                var profile = new RecodeBaseProfile(profileNode) { IsUserDefined = true };
                var master = GetMasterProfile(profile);
                if (master != null)
                {
                    // the allowed values come from the master profile of the database
                    var saved = new RecodeBaseProfile();
                    // Order matters: the master is laid over the profile and then the saved part
                    // of the user's values over that. Swapping the last two steps would lose the
                    // user's values.
                    saved.CopyFrom(profile, true);
                    profile.CopyFrom(master);
                    profile.CopyFrom(saved, true);
                }
                // A profile whose device is unknown is still listed and saved only if a device
                // holds it.
                var device = AllDevices.FirstOrDefault(d => d.GUID == profile.DeviceGUID);
                if (device != null)
                {
                    device.BaseProfiles.Add(profile);
                }
                _allBaseProfiles.Add(profile);
            }
        }

        private static XElement Load(string fileName)
        {
            string path = Path.Combine(UserDataFolder, fileName);
            // A missing, unreadable or malformed file all give null, which callers treat as
            // nothing saved. Other exceptions are passed on.
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                return XElement.Load(path);
            }
            catch (XmlException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        private static void Save(XElement root, string fileName)
        {
            // This does nothing when the folder exists. The file is overwritten as a whole.
            Directory.CreateDirectory(UserDataFolder);
            root.Save(Path.Combine(UserDataFolder, fileName));
        }

        /// <summary>
        /// The profile database: master profiles and devices, read once from the resource.
        /// </summary>
        private sealed class ProfileDatabase
        {
            public readonly List<RecodeBaseProfile> Profiles = new List<RecodeBaseProfile>();
            public readonly List<RecodeDevice> Devices = new List<RecodeDevice>();
            public string CustomProfileGUID = string.Empty;
            public bool IsLoaded;

            public static ProfileDatabase Load()
            {
                var database = new ProfileDatabase();
                using (var stream = typeof(RecodeJobManager).Assembly.GetManifestResourceStream("Ellemex.Recode.JobManager.RecodeProfiles.xml"))
                {
                    // Without the resource the database is empty and IsLoaded stays false, and the
                    // manager works with the user's data alone.
                    if (stream == null)
                    {
                        return database;
                    }
                    var root = XElement.Load(stream);
                    database.CustomProfileGUID = (string)root.Attribute("CustomProfile") ?? string.Empty;
                    foreach (var node in root.Elements("BaseProfiles").Elements("BaseProfile"))
                    {
                        database.Profiles.Add(new RecodeBaseProfile(node));
                    }
                    foreach (var node in root.Elements("Devices").Elements("Device"))
                    {
                        var device = new RecodeDevice
                        {
                            GUID = (string)node.Attribute("GUID") ?? string.Empty,
                            Name = (string)node.Attribute("Name") ?? string.Empty,
                            PreselectedProfileGUID = (string)node.Attribute("PreselectedProfile")
                        };
                        // Profiles are read before devices so these references can be resolved.
                        // The GUIDs are matched case-sensitively, and unknown ones are dropped.
                        foreach (var profileRef in node.Elements("Profile"))
                        {
                            var profile = database.Profiles.FirstOrDefault(p => p.GUID == (string)profileRef.Attribute("GUID"));
                            if (profile != null)
                            {
                                device.BaseProfiles.Add(profile);
                            }
                        }
                        database.Devices.Add(device);
                    }
                    // Set only after the whole resource was read.
                    database.IsLoaded = true;
                }
                return database;
            }
        }
    }
}
