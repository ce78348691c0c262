/*
 * Holds one conversion job: its source, target, device, profile, burn options and state, plus
 * settings for each source item (enabled, index, trim and crop) kept in a private list. SaveToNode
 * writes all of it under an element name the caller chooses, including the nested "BaseProfile"
 * element and one "Item" child per source item. LoadFromNode rebuilds a job from such an element
 * and resolves the device by its stored name through a lookup the caller supplies. Missing
 * attributes fall back to the defaults the constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// One job of the job stack: what is converted (source, device, profile), to where, and the
    /// state it is in. Jobs are saved as "Job" elements, so that the stack comes back after a
    /// restart.
    /// </summary>
    public class RecodeJob
    {
        /// <summary>
        /// AddJobMediaSourceItem keeps at most one entry per UniqueID in this list.
        /// </summary>
        private readonly List<JobMediaSourceItem> _items = new List<JobMediaSourceItem>();

        /// <summary>
        /// A new job starts in state New with one copy, empty strings and an empty profile; Device
        /// stays null until it is set.
        /// </summary>
        public RecodeJob()
        {
            GUID = string.Empty;
            MediaSourcePath = string.Empty;
            TargetPath = string.Empty;
            Title = string.Empty;
            DiscName = string.Empty;
            RecoderID = string.Empty;
            UniqueMediaID = string.Empty;
            CustomPicturePath = string.Empty;
            CleanUpTargetPath = string.Empty;
            Copies = 1;
            JobState = RecodeJobState.New;
            BaseProfile = new RecodeBaseProfile();
        }

        public string GUID { get; set; }
        public int JobType { get; set; }
        public MediaSourceType MediaType { get; set; }
        public string MediaSourcePath { get; set; }
        public string TargetPath { get; set; }
        public string Title { get; set; }
        public RecodeBaseProfile BaseProfile { get; set; }
        public RecodeDevice Device { get; set; }
        public bool DeleteSource { get; set; }
        public RecodeJobState JobState { get; set; }

        /// <summary>
        /// The number of discs a burn job writes.
        /// </summary>
        public int Copies { get; set; }

        public string DiscName { get; set; }

        /// <summary>
        /// The unique mount id of the recorder a burn job writes with.
        /// </summary>
        public string RecoderID { get; set; }

        public int RecorderSpeed { get; set; }

        /// <summary>
        /// The id made from the source's content when it was imported; empty until then.
        /// </summary>
        public string UniqueMediaID { get; set; }

        public bool UseCustomPicture { get; set; }
        public string CustomPicturePath { get; set; }
        public DvdDisableStrategyType DisableStrategyType { get; set; }

        /// <summary>
        /// The output a running job has written so far, removed when the job is stopped.
        /// </summary>
        public string CleanUpTargetPath { get; set; }

        public IEnumerable<JobMediaSourceItem> AllJobMediaSourceItems
        {
            get { return _items; }
        }

        public int JobMediaSourceItemCount
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Keeps the state of a source item; a state kept before for the same item is replaced.
        /// </summary>
        public void AddJobMediaSourceItem(JobMediaSourceItem item)
        {
            // Removing first and then appending keeps one entry per UniqueID, and a replaced item
            // moves to the end of the list.
            _items.RemoveAll(i => i.UniqueID == item.UniqueID);
            _items.Add(item);
        }

        public JobMediaSourceItem GetJobMediaSourceItem(string uniqueId)
        {
            // Returns the first item with that id, or the default of the item type when there is
            // none.
            return _items.FirstOrDefault(i => i.UniqueID == uniqueId);
        }

        internal XElement SaveToNode(string name)
        {
            // Only the device's Name is stored, not the device itself, and LoadFromNode maps it
            // back through findDevice. Enums are written by name, the form ParseEnum reads back.
            var node = new XElement(name,
                new XAttribute("GUID", GUID ?? string.Empty),
                new XAttribute("JobType", JobType),
                new XAttribute("MediaType", MediaType),
                new XAttribute("MediaSourcePath", MediaSourcePath ?? string.Empty),
                new XAttribute("TargetPath", TargetPath ?? string.Empty),
                new XAttribute("Title", Title ?? string.Empty),
                new XAttribute("DeviceName", Device != null ? Device.Name : string.Empty),
                new XAttribute("DeleteSource", DeleteSource),
                new XAttribute("JobState", JobState),
                new XAttribute("Copies", Copies),
                new XAttribute("DiscName", DiscName ?? string.Empty),
                new XAttribute("RecoderID", RecoderID ?? string.Empty),
                new XAttribute("RecorderSpeed", RecorderSpeed),
                new XAttribute("UniqueMediaID", UniqueMediaID ?? string.Empty),
                new XAttribute("UseCustomPicture", UseCustomPicture),
                new XAttribute("CustomPicturePath", CustomPicturePath ?? string.Empty),
                new XAttribute("DisableStrategyType", DisableStrategyType),
                BaseProfile.SaveToNode());
            foreach (var item in _items)
            {
                var itemNode = new XElement("Item",
                    new XAttribute("UniqueID", item.UniqueID ?? string.Empty),
                    new XAttribute("Enabled", item.Enabled),
                    new XAttribute("Index", item.Index));
                // Trim is stored as two tick counts, and only when it is set, so a job without a
                // trim loads with Trim left unset.
                if (item.Trim != null)
                {
                    itemNode.Add(new XAttribute("TrimStart", item.Trim.Start.Ticks), new XAttribute("TrimEnd", item.Trim.End.Ticks));
                }
                if (item.Crop != null)
                {
                    // Crop is stored as "left,top,right,bottom". For example, a crop of 0, 8, 0, 8
                    // becomes "0,8,0,8".
                    itemNode.Add(new XAttribute("Crop", string.Join(",", item.Crop.Left, item.Crop.Top, item.Crop.Right, item.Crop.Bottom)));
                }
                node.Add(itemNode);
            }
            return node;
        }

        internal static RecodeJob LoadFromNode(XElement node, Func<string, RecodeDevice> findDevice)
        {
            // Every attribute has a fallback: empty strings, 0, false, 1 for Copies, and for enums
            // the value passed to ParseEnum. findDevice receives an empty string when no device
            // name was stored.
            var job = new RecodeJob
            {
                GUID = (string)node.Attribute("GUID") ?? string.Empty,
                JobType = (int?)node.Attribute("JobType") ?? 0,
                MediaType = ParseEnum((string)node.Attribute("MediaType"), MediaSourceType.Unknown),
                MediaSourcePath = (string)node.Attribute("MediaSourcePath") ?? string.Empty,
                TargetPath = (string)node.Attribute("TargetPath") ?? string.Empty,
                Title = (string)node.Attribute("Title") ?? string.Empty,
                Device = findDevice((string)node.Attribute("DeviceName") ?? string.Empty),
                DeleteSource = (bool?)node.Attribute("DeleteSource") ?? false,
                JobState = ParseEnum((string)node.Attribute("JobState"), RecodeJobState.New),
                Copies = (int?)node.Attribute("Copies") ?? 1,
                DiscName = (string)node.Attribute("DiscName") ?? string.Empty,
                RecoderID = (string)node.Attribute("RecoderID") ?? string.Empty,
                RecorderSpeed = (int?)node.Attribute("RecorderSpeed") ?? 0,
                UniqueMediaID = (string)node.Attribute("UniqueMediaID") ?? string.Empty,
                UseCustomPicture = (bool?)node.Attribute("UseCustomPicture") ?? false,
                CustomPicturePath = (string)node.Attribute("CustomPicturePath") ?? string.Empty,
                DisableStrategyType = ParseEnum((string)node.Attribute("DisableStrategyType"), DvdDisableStrategyType.None)
            };
            // Without a "BaseProfile" child the job keeps the empty profile its constructor made.
            var profileNode = node.Element("BaseProfile");
            if (profileNode != null)
            {
                job.BaseProfile = new RecodeBaseProfile(profileNode);
            }
            foreach (var itemNode in node.Elements("Item"))
            {
                // Enabled becomes true when its attribute is missing, and Index becomes 0.
                var item = new JobMediaSourceItem
                {
                    UniqueID = (string)itemNode.Attribute("UniqueID") ?? string.Empty,
                    Enabled = (bool?)itemNode.Attribute("Enabled") ?? true,
                    Index = (int?)itemNode.Attribute("Index") ?? 0
                };
                // TrimStart, when present, is read as a tick count. A missing TrimEnd becomes -1
                // ticks.
                if (itemNode.Attribute("TrimStart") != null)
                {
                    item.Trim = new TrimRange
                    {
                        Start = TimeSpan.FromTicks((long)itemNode.Attribute("TrimStart")),
                        End = TimeSpan.FromTicks((long?)itemNode.Attribute("TrimEnd") ?? -1)
                    };
                }
                // A missing Crop gives an empty string, which splits into one piece and sets no
                // crop. Only exactly four pieces are used; for example, "0,8,0,8" gives
                // CropRect(0, 8, 0, 8).
                var crop = ((string)itemNode.Attribute("Crop") ?? string.Empty).Split(',');
                if (crop.Length == 4)
                {
                    var values = crop.Select(c => int.Parse(c, CultureInfo.InvariantCulture)).ToArray();
                    item.Crop = new CropRect(values[0], values[1], values[2], values[3]);
                }
                // Items are appended in the order of their elements in the XML.
                job._items.Add(item);
            }
            return job;
        }

        private static T ParseEnum<T>(string text, T fallback) where T : struct
        {
            T value;
            // Enum.TryParse returns false for null or for a name it does not know, so a missing
            // attribute yields the fallback.
            return Enum.TryParse(text, out value) ? value : fallback;
        }
    }
}
