using System;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using Ellemex.Framework.Toolkit;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// Defines the helper class to operate the device config xml file.
    /// </summary>
    public static class UnknownDeviceHelper
    {
        /// <summary>
        /// The device element name.
        /// </summary>
        private const string DeviceElementName = "device";
        
        /// <summary>
        /// The suggestion element name.
        /// </summary>
        private const string DeviceSuggestionElementName = "device_suggestion";
        
        /// <summary>
        /// The identification element name.
        /// </summary>
        private const string IdentificationElementName = "identification";
        
        /// <summary>
        /// The audio element name.
        /// </summary>
        private const string AudioElementName = "audio";
        
        /// <summary>
        /// The video element name.
        /// </summary>
        private const string VideoElementName = "video";

        /// <summary>
        /// The photo element name.
        /// </summary>
        private const string PhotoElementName = "photo";

        /// <summary>
        /// The path element name.
        /// </summary>
        private const string PathElementName = "path";

        /// <summary>
        /// The optionType element name.
        /// </summary>
        private const string OptionTypeElementName = "optiontype";

        /// <summary>
        /// The best element name.
        /// </summary>
        private const string BestElementName = "best";

        /// <summary>
        /// Gets the unknown devices xml file path.
        /// </summary>
        public static string UnknownDevicesXmlFilePath
        {
            get
            {                
                // The path is rebuilt from the settings on every access, so a change to the folder
                // or file name takes effect right away.
                return Path.Combine(DeviceDBHelper.DeviceFolderPath, Properties.Settings.Default.UnknownDeviceConfigFileName);
            }
        }
        
        /// <summary>
        /// Indicates whether the user defined profile of the device exists.
        /// </summary>
        /// <param name="value">Unique device identifier.</param>
        /// <returns>true if device profile is user defined.</returns>
        public static bool UserDefinedProfileExists(string value)
        {
            // Any non-empty optiontype in the device's video element counts as a user-defined
            // profile.
            return !string.IsNullOrEmpty(GetNodeValue(value, UnknownDeviceElementNodeName.VideoOption));
        }

        /// <summary>
        /// Determines whether the suggestion profile of the device exists.
        /// </summary>
        /// <param name="value">Unique device identifier.</param>
        /// <returns>true if device profile exists in suggestion.</returns>
        public static bool SuggestionProfileExists(string value)
        {
            if (!File.Exists(UnknownDeviceHelper.UnknownDevicesXmlFilePath))
            {
                return false;
            }
            
            // Unlike UnknownDeviceProfile, these reads do not catch a malformed file, so an
            // XmlException reaches the caller.
            XElement doc = XElement.Load(UnknownDeviceHelper.UnknownDevicesXmlFilePath); //根节点
            var selectedElements = from element in doc.Elements(DeviceSuggestionElementName)
                                   where (string)element.Element(IdentificationElementName) == value
                                   select element;           
            // An id listed more than once as a suggestion gives a count above one, so it falls
            // through to the device check below.
            if (selectedElements.Count() == 1)
            {
                return true;
            }

            string optionType = (from device in doc.Elements(DeviceElementName)
                                 where (string)device.Element(IdentificationElementName) == value
                                 select device.Elements(VideoElementName).FirstOrDefault()).Where(video => video != null).Select(video => (string)video.Element(OptionTypeElementName)).FirstOrDefault();
            if (!string.IsNullOrEmpty(optionType))
            {
                // A device entry with a video optiontype is copied into the suggestions as a side
                // effect, so that later calls return true at the first check.
                UnknownDeviceProfile.AddSuggestionProfile(value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets node value from unknown device xml file.
        /// </summary>
        /// <param name="value">Unique device identifier.</param>
        /// <param name="nodeName">Node name of unknown device xml file.</param>
        /// <returns>Corresponding node value.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",
        Justification = "Name string is used as XML node.")]
        public static string GetNodeValue(string value, UnknownDeviceElementNodeName nodeName)
        {
            if (!File.Exists(UnknownDeviceHelper.UnknownDevicesXmlFilePath))
            {
                return string.Empty;
            }

            XElement doc = XElement.Load(UnknownDeviceHelper.UnknownDevicesXmlFilePath); //根节点
            var selectedElements = from element in doc.Elements(DeviceElementName)
                                   where (string)element.Element(IdentificationElementName) == value
                                   select element;
            switch (nodeName)
            {
                case UnknownDeviceElementNodeName.Identification:
                case UnknownDeviceElementNodeName.Pid:
                case UnknownDeviceElementNodeName.VId:
                case UnknownDeviceElementNodeName.TypeId:
                case UnknownDeviceElementNodeName.Name:
                    // The enum member name, lower-cased, must equal the XML element name; renaming
                    // an enum member breaks this lookup.
                    var t1 = selectedElements.Select(element => (string)element.Element(nodeName.ToString().ToLowerInvariant()));
                    // A missing child element yields null rather than an empty string, because of
                    // the string cast.
                    return t1.Count() == 0 ? string.Empty : t1.First();
                 case UnknownDeviceElementNodeName.AudioPath:
                    var t2 = selectedElements.Elements(AudioElementName).Select(element => (string)element.Element(PathElementName));
                    return t2.Count() == 0 ? string.Empty : t2.First();
                 case UnknownDeviceElementNodeName.PhotoPath:
                    var t3 = selectedElements.Elements(PhotoElementName).Select(element => (string)element.Element(PathElementName));
                    return t3.Count() == 0 ? string.Empty : t3.First();
                 case UnknownDeviceElementNodeName.VideoPath:
                    var t4 = selectedElements.Elements(VideoElementName).Select(element => (string)element.Element(PathElementName));
                    return t4.Count() == 0 ? string.Empty : t4.First();
                 case UnknownDeviceElementNodeName.VideoOption:
                    var t5 = selectedElements.Elements(VideoElementName).Select(element => (string)element.Element(OptionTypeElementName));
                    return t5.Count() == 0 ? string.Empty : t5.First();
                 case UnknownDeviceElementNodeName.BestFounded:
                    var t6 = from element in selectedElements.Elements(VideoElementName)
                             where (string)element.Element(OptionTypeElementName) == "0"
                             select element.Element(BestElementName);
                    return t6.Count() == 0 ? string.Empty : (string)t6.First();
                 case UnknownDeviceElementNodeName.Manufacture:
                 case UnknownDeviceElementNodeName.ModelId:
                 case UnknownDeviceElementNodeName.ModelType:
                    var t8 = from element in selectedElements.Elements(VideoElementName)
                             where (string)element.Element(OptionTypeElementName) == "2"
                             select element;
                    var t7 = t8.Select(element => (string)element.Element(nodeName.ToString().ToLowerInvariant()));
                    return t7.Count() == 0 ? string.Empty : t7.First();
                default:
                    return string.Empty;
            }
        }
    }    
}
