/*
 * Captures the playback-relevant format of a media item on an unknown device, keeps it in a shared
 * XML file, and maps it to a device method type and name. The second constructor fills the
 * properties from the metadata and the media item. Export writes them into the device's video
 * element, Import reads them back, and Remove clears that element. The static members create the
 * file, suggestion entries and names, and GetDeviceMethodType picks a method type and device name
 * from the three format strings. Each call reloads and rewrites the whole file, and IsSuggestion
 * decides whether the device or the device_suggestion entry is used.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq; 

using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;

using System.Xml;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// Defines profile info of unknown device.
    /// </summary>
    public class UnknownDeviceProfile 
    {
        /// <summary>
        /// Source of Width, Height and BestPath; only set by the three-argument constructor, so it
        /// stays null for profiles built from a device alone.
        /// </summary>
        private IUIMediaItem mediaItem;
        /// <summary>
        /// Supplies DeviceId, which every instance method uses to find the entry whose
        /// identification child matches.
        /// </summary>
        private DeviceItem deviceItem;
        /// <summary>
        /// Source of the container MIME type, the first video and audio stream names and the
        /// bitrate read in Initialize.
        /// </summary>
        private MetadataProvider metaData;


        /// <summary>
        /// Gets video container format
        /// </summary>
        public string VideoContainerFormat { get; private set; }

        /// <summary>
        /// Gets video stream format.
        /// </summary>
        public string VideoStreamFormat { get; private set; }

        /// <summary>
        /// Gets width value.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// Gets height value.
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Gets bit rate value.
        /// </summary>
        public int Bitrate { get; private set; }

        /// <summary>
        /// Gets audio stream format.
        /// </summary>
        public string AudioStreamFormat { get; private set; }
   
        /// <summary>
        /// Gets best path based on the video container format and video stream format.
        /// </summary>
        public string BestPath { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the profile is a suggestion.
        /// </summary>
        public bool IsSuggestion { get; set; }

        /// <summary>
        /// Initializes a new instance of the UnknownDeviceProfile class.
        /// </summary>
        /// <param name="device">Device Item.</param>
        public UnknownDeviceProfile(DeviceItem device)
        {
            // Empty strings rather than null, so that GetDeviceMethodType returns null for an
            // unfilled profile and Export writes empty elements instead of null text. BestPath is
            // not set here and stays null.
            deviceItem = device;
            VideoContainerFormat = string.Empty;
            VideoStreamFormat = string.Empty;
            AudioStreamFormat = string.Empty;
            Width = 0;
            Height = 0;
            Bitrate = 0;
        }

        /// <summary>
        /// Initializes a new instance of the UnknownDeviceProfile class.
        /// </summary>
        /// <param name="device">Device Item.</param>
        /// <param name="item">UI Media Item</param>
        /// <param name="metadata">Meta data provider.</param>
        public UnknownDeviceProfile(DeviceItem device, IUIMediaItem item, MetadataProvider metadata)
        {
            // Fields must be assigned before Initialize runs, because it reads metaData and
            // mediaItem and bails out if either is null.
            deviceItem = device;
            mediaItem = item;
            metaData = metadata;
            Initialize();
        }

        #region Public methods includes export, remove and import

        /// <summary>
        /// Export the unknown device profile (stores the information to file).
        /// </summary>
        public void Export()
        {
            // I/O and XML failures are reported and swallowed below, so a caller cannot tell
            // whether the export happened.
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the file are not
                // fetched while loading.
                doc.XmlResolver = null;
                doc.Load(UnknownDeviceHelper.UnknownDevicesXmlFilePath);
                // The same profile can live in two places: device entries hold user data,
                // device_suggestion entries are created by AddSuggestionProfile.
                string deviceTagName = IsSuggestion ? "device_suggestion" : "device";
                // Example: IsSuggestion false and DeviceId "ABC" give
                // unknowndevices/device[identification='ABC'], the first device child of the root
                // whose identification text equals ABC.
                string path = "unknowndevices/" + deviceTagName + "[identification='" + deviceItem.DeviceId + "']";
                // Nothing is created when the entry is missing, so Export is a no-op unless the
                // entry and its video child already exist.
                XmlNode curNode = doc.SelectSingleNode(path);
                if (curNode != null)
                {
                    // Only the first video child is updated; UnknownDeviceHelper.GetNodeValue
                    // reads the same element for path, optiontype and best.
                    XmlNode node = curNode.SelectSingleNode("video");
                    if (node != null)
                    {
                        // New children are appended after any existing ones. The names must match
                        // those Import reads, and best must stay lowercase for GetNodeValue.
                        UpdateUnknownDeviceNode(ref node, doc);
                        // A null encoding makes XmlTextWriter write UTF-8. The writer is only
                        // closed on the success path, so an exception from WriteContentTo leaves
                        // it unclosed until finalized.
                        XmlTextWriter writer = new XmlTextWriter(UnknownDeviceHelper.UnknownDevicesXmlFilePath, null);
                        writer.Formatting = Formatting.Indented;
                        doc.WriteContentTo(writer);
                        writer.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // IsIORelatedException comes from the Toolkit extensions; anything it does not
                // classify, other than XmlException, is rethrown with its original stack.
                if (e.IsIORelatedException() || e is XmlException)
                {
                    // Trace.Fail sends the message to the trace listeners, and the method returns
                    // as if it had succeeded.
                    Trace.Fail(e.ToString());
                }
                else
                {
                    // Bare throw keeps the original stack trace.
                    throw;
                }
            }         
        }

        /// <summary>
        /// Remove the unknown device profile (remove the information from file).
        /// </summary>
        public void Remove()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(UnknownDeviceHelper.UnknownDevicesXmlFilePath);
                string deviceTagName = IsSuggestion ? "device_suggestion" : "device";
                string path = "unknowndevices/" + deviceTagName + "[identification='" + deviceItem.DeviceId + "']";
                XmlNode curNode = doc.SelectSingleNode(path);
                if (curNode != null)
                {
                    XmlNode node = curNode.SelectSingleNode("video");
                    if (node != null)
                    {
                        // RemoveAll drops the children and attributes of video and leaves an empty
                        // video element. A later Import then sees no child nodes and leaves the
                        // properties untouched.
                        node.RemoveAll();
                        XmlTextWriter writer = new XmlTextWriter(UnknownDeviceHelper.UnknownDevicesXmlFilePath, null);
                        writer.Formatting = Formatting.Indented;
                        doc.WriteContentTo(writer);
                        writer.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (e.IsIORelatedException() || e is XmlException)
                {
                    Trace.Fail(e.ToString());
                }
                else
                {
                    throw;
                }
            } 
        }

        /// <summary>
        /// Import the unknown device profile (retrives the information from file).
        /// </summary>
        public void Import()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(UnknownDeviceHelper.UnknownDevicesXmlFilePath);
                string deviceTagName = IsSuggestion ? "device_suggestion" : "device";
                string path = "unknowndevices/" + deviceTagName + "[identification='" + deviceItem.DeviceId + "']";
                XmlNode curNode = doc.SelectSingleNode(path);
                if (curNode != null)
                {
                    XmlNode node = curNode.SelectSingleNode("video");
                    // An empty video element, as written by AddSuggestionProfile or left by
                    // Remove, means no stored profile, and all properties keep their current
                    // values.
                    if (node != null && node.HasChildNodes)
                    {
                        // A video node can hold other children, such as optiontype, without a
                        // stored profile. Missing VideoContainerFormat is treated as no profile
                        // and the method returns early.
                        XmlNode att = node.SelectSingleNode("VideoContainerFormat");
                        if (att == null)
                        { 
                            return; 
                        }

                        VideoContainerFormat = att.InnerText;

                        // The remaining elements are read in the same order Export writes them.
                        // Element names are case-sensitive, for example BitRate, not Bitrate.
                        att = node.SelectSingleNode("VideoStreamFormat");
                        VideoStreamFormat = att.InnerText;
                        att = node.SelectSingleNode("Width");
                        // Parsed with the invariant culture to round-trip the invariant ToString
                        // in UpdateUnknownDeviceNode. Non-numeric text throws FormatException,
                        // which the catch below does not swallow unless the Toolkit classifies it
                        // as I/O.
                        Width = Convert.ToInt32(att.InnerText, CultureInfo.InvariantCulture);
                        att = node.SelectSingleNode("Height");
                        Height = Convert.ToInt32(att.InnerText, CultureInfo.InvariantCulture);
                        att = node.SelectSingleNode("BitRate");
                        Bitrate = Convert.ToInt32(att.InnerText, CultureInfo.InvariantCulture);
                        att = node.SelectSingleNode("AudioStreamFormat");
                        AudioStreamFormat = att.InnerText;
                        att = node.SelectSingleNode("best");
                        BestPath = att.InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                if (e.IsIORelatedException() || e is XmlException)
                {
                    Trace.Fail(e.ToString());
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Get the device method type that supports playback.
        /// </summary>
        /// <param name="profile">UnknownDeviceProfile Object.</param>
        /// <returns>Return the method type and device name that support playback, return null if the video formats are empty or not supported.</returns>
        /// <exception cref="System.ArgumentNullException">Argument Null error exception</exception>
        public static DeviceIdentifierInfo GetDeviceMethodType(UnknownDeviceProfile profile)
        {
            // Null input is rejected explicitly; empty formats instead give a null result.
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            // This check guarantees non-null container and stream strings to the private Is*
            // helpers, which do no null checks of their own.
            if (string.IsNullOrEmpty(profile.VideoContainerFormat)
                || string.IsNullOrEmpty(profile.VideoStreamFormat))
            {
                return null;
            }

            DeviceIdentifierInfo info = null;
            string methodType = string.Empty;
            string deviceName = string.Empty;

            // With no audio stream, only the video stream and container are considered, and every
            // path in this branch yields a result.
            if (string.IsNullOrEmpty(profile.AudioStreamFormat))
            {
                // String.Equals is ordinal and case-sensitive here, while container checks
                // upper-case first. So "mpeg4_h264" would not match, but a container
                // "video/x-ms-wmv" matches WMV.
                if (profile.VideoStreamFormat.Equals("MPEG4_H264"))
                {
                    methodType = "USB";
                    deviceName = "UN_AVC";
                }
                else
                {
                    // Example: container "video/x-ms-wmv", stream "VC1", no audio gives
                    // ActiveSync. The same container with stream "MPEG4_P2" falls to USB, UN_ASP.
                    if (profile.VideoContainerFormat.ToUpperInvariant().Contains("WMV"))
                    {
                        if (profile.VideoStreamFormat.Equals("VC1")
                            || profile.VideoStreamFormat.Equals("WMV"))
                        {
                            methodType = "ActiveSync";
                            deviceName = "HP iPAQ hx2795[PocketPC;320x240;0]";
                        }
                        else
                        {
                            methodType = "USB";
                            deviceName = "UN_ASP";
                        }
                    }
                    else
                    {
                        methodType = "USB";
                        deviceName = "UN_ASP";
                    }
                }
            }
            else
            {
                // Order matters because the tests overlap. With container "video/3gpp", stream
                // "MPEG4_P2" and audio "AAC", the ASP test matches first and gives UN_ASP. With
                // audio "AMR", ASP, H264 and H263 fail and Is3GPMPEG4 gives UN_3GPMP4.
                if (IsAdvancedSimpleProfile(profile.VideoContainerFormat, profile.VideoStreamFormat, profile.AudioStreamFormat))
                {
                    methodType = "USB";
                    deviceName = "UN_ASP";
                }
                else if (profile.VideoStreamFormat.Equals("MPEG4_H264"))
                {
                    methodType = "USB";
                    deviceName = "UN_AVC";
                }
                else if (Is3GPH263(profile.VideoContainerFormat, profile.VideoStreamFormat))
                {
                    methodType = "USB";
                    deviceName = "Qtek 8500[SmartPhone;320x240;0]";
                }
                else if (Is3GPMPEG4(profile.VideoContainerFormat, profile.VideoStreamFormat))
                {
                    methodType = "USB";
                    deviceName = "UN_3GPMP4";
                }
                else if (IsAudioVideoInterleave(profile.VideoContainerFormat, profile.VideoStreamFormat, profile.AudioStreamFormat))
                {
                    methodType = "USB";
                    deviceName = "UN_AVI";
                }
                else if (IsDigitalVideoExpress(profile.VideoContainerFormat, profile.VideoStreamFormat, profile.AudioStreamFormat))
                {
                    methodType = "USB";
                    deviceName = "UN_AVI(DIVX)";
                }
                else if (IsOpenDigitalVideoExpress(profile.VideoContainerFormat, profile.VideoStreamFormat, profile.AudioStreamFormat))
                {
                    methodType = "USB";
                    deviceName = "UN_AVI(XVID)";
                }
                else if (IsWindowsMediaVideo(profile.VideoContainerFormat, profile.VideoStreamFormat, profile.AudioStreamFormat))
                {
                    methodType = "ActiveSync";
                    deviceName = "HP iPAQ hx2795[PocketPC;320x240;0]";
                }                
            }

            // Both values are set together in every branch, so this check only separates the
            // matched case from the no-match case.
            if (!string.IsNullOrEmpty(methodType) && !string.IsNullOrEmpty(deviceName))
            {
                info = new DeviceIdentifierInfo(methodType, deviceName);
            }           

            return info;
        }
        
        /// <summary>
        /// Add device profile in suggestion.
        /// </summary>
        /// <param name="value">Unique device identifier.</param>
        public static void AddSuggestionProfile(string value)
        {
            // Unlike Export, Remove and Import, these static writers create the file with an empty
            // root first, so a first run does not fail on load.
            GetAndCreateXMLFile();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(UnknownDeviceHelper.UnknownDevicesXmlFilePath);
            // The identifier is placed inside an XPath literal as is, so the lookup matches only
            // when identification text equals value exactly.
            string path = "unknowndevices/device_suggestion[identification='" + value + "']";
            XmlNode curNode = doc.SelectSingleNode(path);
            // Adding is idempotent: an existing suggestion is left alone and the file is not
            // rewritten.
            if (curNode == null)
            {
                XmlNode node = doc.CreateElement("device_suggestion");

                XmlElement element1 = doc.CreateElement("identification");
                element1.InnerText = value;
                node.AppendChild(element1);

                // Empty video child, so Export with IsSuggestion true can later find and fill it,
                // while Import treats it as no profile.
                XmlElement element2 = doc.CreateElement("video");
                node.AppendChild(element2);                

                // Appended under the root element, which is unknowndevices when the file was
                // created by GetAndCreateXMLFile.
                doc.DocumentElement.AppendChild(node);
                XmlTextWriter writer = new XmlTextWriter(UnknownDeviceHelper.UnknownDevicesXmlFilePath, null);
                writer.Formatting = Formatting.Indented;
                doc.WriteContentTo(writer);
                writer.Close();
            }
        }

        /// <summary>
        /// Set device name for UD manually.
        /// </summary>
        /// <param name="value">Unique device identifier.</param>
        /// <param name="name">Device name.</param>
        public static void SetDeviceName(string value, string name)
        {
            // Writes a device entry without a video child when the device is new, so Export on a
            // non-suggestion profile does nothing until a video element is added to that entry.
            GetAndCreateXMLFile();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(UnknownDeviceHelper.UnknownDevicesXmlFilePath);
            string path = "unknowndevices/device[identification='" + value + "']";
            XmlNode curNode = doc.SelectSingleNode(path);
            // A new entry gets identification and name. An existing entry gets its first name
            // child overwritten, or a new one appended.
            if (curNode == null)
            {
                XmlNode node = doc.CreateElement("device");

                XmlElement element1 = doc.CreateElement("identification");
                element1.InnerText = value;
                node.AppendChild(element1);

                XmlElement element2 = doc.CreateElement("name");
                element2.InnerText = name;
                node.AppendChild(element2);

                doc.DocumentElement.AppendChild(node);
            }
            else
            {
                // Only the first name child is updated; GetNodeValue also reads the first name
                // element it finds.
                XmlNode nameNode = curNode.SelectSingleNode("name");
                if (nameNode != null)
                {
                    nameNode.InnerText = name;
                }
                else
                {
                    XmlElement element = doc.CreateElement("name");
                    element.InnerText = name;
                    curNode.AppendChild(element);
                }
            }

            // Unlike AddSuggestionProfile, the file is rewritten on every call, whether the entry
            // was created or only renamed.
            XmlTextWriter writer = new XmlTextWriter(UnknownDeviceHelper.UnknownDevicesXmlFilePath, null);
            writer.Formatting = Formatting.Indented;
            doc.WriteContentTo(writer);
            writer.Close();
        }

        #endregion

        #region Private methods to get profile info

        private static void GetAndCreateXMLFile()
        {
            // Only the existence of the file is checked; an existing file with a different root or
            // malformed content is left as is, and later loads see it unchanged.
            if (!System.IO.File.Exists(UnknownDeviceHelper.UnknownDevicesXmlFilePath))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // Creates a well-formed document with only an empty unknowndevices root, which the
                // XPath queries elsewhere rely on as the top element.
                settings.NewLineOnAttributes = true;
                XmlWriter writer = XmlWriter.Create(UnknownDeviceHelper.UnknownDevicesXmlFilePath, settings);
                writer.WriteStartDocument();
                writer.WriteStartElement("unknowndevices");
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Determines whether it is the Advanced Simple Profile.
        /// </summary>
        /// <param name="videoContainerFormat">Video Container Format.</param>
        /// <param name="videoStreamFormat">Video Stream Format.</param>
        /// <param name="audioStreamFormat">Audio Stream Format.</param>
        /// <returns>true: it is the advanced simple profile; otherwise, false.</returns>
        private static bool IsAdvancedSimpleProfile(string videoContainerFormat, string videoStreamFormat, string audioStreamFormat)
        {
            if (string.IsNullOrEmpty(videoContainerFormat)
              || string.IsNullOrEmpty(videoStreamFormat)
              || string.IsNullOrEmpty(audioStreamFormat))
            {
                return false;
            }

            // Matches MPEG4_P2 either in any container whose upper-cased name contains MP4, or
            // with AAC audio in any container. Example: "video/mp4", "MPEG4_P2", "AMR" matches
            // through the first test.
            return (videoContainerFormat.ToUpperInvariant().Contains("MP4") && videoStreamFormat.Equals("MPEG4_P2"))
                || (videoStreamFormat.Equals("MPEG4_P2") && audioStreamFormat.Equals("AAC"));
        }

        /// <summary>
        /// Determines whether it is the 3GPP Container File Format using H.263 codec.
        /// </summary>
        /// <param name="videoContainerFormat">Video Container Format.</param>
        /// <param name="videoStreamFormat">Video Stream Format.</param>
        /// <returns>true: it is 3GPP with H.263; otherwise, false.</returns>
        private static bool Is3GPH263(string videoContainerFormat, string videoStreamFormat)
        {
            // Container match is a case-insensitive substring, so "video/3gpp" and "video/3gpp2"
            // both contain 3GP.
            return videoContainerFormat.ToUpperInvariant().Contains("3GP") && videoStreamFormat.Equals("MPEG4_H263");
        }

        /// <summary>
        /// Determines whether it is the 3GPP Container File Format using MPEG-4 codec.
        /// </summary>
        /// <param name="videoContainerFormat">Video Container Format.</param>
        /// <param name="videoStreamFormat">Video Stream Format.</param>
        /// <returns>true: it is 3GPP with MPEG-4; otherwise, false.</returns>
        private static bool Is3GPMPEG4(string videoContainerFormat, string videoStreamFormat)
        {
            return videoContainerFormat.ToUpperInvariant().Contains("3GP") && videoStreamFormat.Equals("MPEG4_P2");
        }

        /// <summary>
        /// Determines whether it is the AVI File Format using MPEG-4 codec.
        /// </summary>
        /// <param name="videoContainerFormat">Video Container Format.</param>
        /// <param name="videoStreamFormat">Video Stream Format.</param>
        /// <param name="audioStreamFormat">Audio Stream Format.</param>
        /// <returns>true: it is AVI with MPEG-4; otherwise, false.</returns>
        private static bool IsAudioVideoInterleave(string videoContainerFormat, string videoStreamFormat, string audioStreamFormat)
        {
            // MPEG4_P2 matches either in an AVI container or with MPEG audio in any container, but
            // only after the ASP and 3GP tests have failed.
            return (videoContainerFormat.ToUpperInvariant().Contains("AVI") && videoStreamFormat.Equals("MPEG4_P2"))
                || (videoStreamFormat.Equals("MPEG4_P2") && audioStreamFormat.Equals("MPEG"));
        }

        /// <summary>
        /// Determines whether it is the AVI File Format codec by DivX.
        /// </summary>
        /// <param name="videoContainerFormat">Video Container Format.</param>
        /// <param name="videoStreamFormat">Video Stream Format.</param>
        /// <param name="audioStreamFormat">Audio Stream Format.</param>
        /// <returns>true: it is AVI with DivX; otherwise, false.</returns>
        private static bool IsDigitalVideoExpress(string videoContainerFormat, string videoStreamFormat, string audioStreamFormat)
        {
            // Same pattern as the AVI check, keyed on a DIVX stream name instead of MPEG4_P2.
            return (videoContainerFormat.ToUpperInvariant().Contains("AVI") && videoStreamFormat.Equals("DIVX"))
                || (videoStreamFormat.Equals("DIVX") && audioStreamFormat.Equals("MPEG"));
        }

        /// <summary>
        /// Determines whether it is the AVI File Format codec by Xvid.
        /// </summary>
        /// <param name="videoContainerFormat">Video Container Format.</param>
        /// <param name="videoStreamFormat">Video Stream Format.</param>
        /// <param name="audioStreamFormat">Audio Stream Format.</param>
        /// <returns>true: it is AVI with Xvid; otherwise, false.</returns>
        private static bool IsOpenDigitalVideoExpress(string videoContainerFormat, string videoStreamFormat, string audioStreamFormat)
        {
            // Same pattern again for a XVID stream name.
            return (videoContainerFormat.ToUpperInvariant().Contains("AVI") && videoStreamFormat.Equals("XVID"))
                || (videoStreamFormat.Equals("XVID") && audioStreamFormat.Equals("MPEG"));
        }

        /// <summary>
        /// Determines whether it is the Windows Media Video.
        /// </summary>
        /// <param name="videoContainerFormat">Video Container Format.</param>
        /// <param name="videoStreamFormat">Video Stream Format.</param>
        /// <param name="audioStreamFormat">Audio Stream Format.</param>
        /// <returns>true: it is Windows Media Video; otherwise, false.</returns>
        private static bool IsWindowsMediaVideo(string videoContainerFormat, string videoStreamFormat, string audioStreamFormat)
        {
            // Unlike the other helpers, the container must contain WMV and the audio must be WMA;
            // a VC1 or WMV stream with any other audio gets no result.
            return videoContainerFormat.ToUpperInvariant().Contains("WMV")
                && ((videoStreamFormat.Equals("VC1") && audioStreamFormat.Equals("WMA"))
                || (videoStreamFormat.Equals("WMV") && audioStreamFormat.Equals("WMA")));
        }

        private void Initialize()
        {
            // On invalid input the properties stay at their defaults, null strings and zeros, so
            // GetDeviceMethodType later returns null for this profile.
            if (metaData == null || mediaItem == null)
            {
                Trace.Fail("Invalid metadata or mediaItem!");
                return;
            }

            // The MIME type serves as the container format, which is why the format helpers search
            // it for substrings such as MP4, 3GP, AVI and WMV.
            VideoContainerFormat = metaData.MimeType;
            // Only the first video and first audio stream are used. If a list is empty, the
            // matching property stays null, and GetDeviceMethodType treats that like empty.
            if (metaData.VideoStreams.Any())
            {
                VideoStreamFormat = metaData.VideoStreams.First();
            }

            if (metaData.AudioStreams.Any())
            {
                AudioStreamFormat = metaData.AudioStreams.First();
            }

            Width = mediaItem.Width;
            Height = mediaItem.Height;
            Bitrate = metaData.Bitrate;
            // AbsoluteUri gives the escaped absolute form of the item's location, and Export
            // stores it in the best element.
            BestPath = mediaItem.Uri.AbsoluteUri;
        }
      
        /// <summary>
        /// Builds the full profile as child elements of the given video node, in the order and with
        /// the names Import expects. The node must belong to doc, since CreateElement ties new
        /// elements to that document.
        /// </summary>
        private void UpdateUnknownDeviceNode(ref XmlNode xmlNode, XmlDocument doc)
        {
            XmlElement element1 = doc.CreateElement("VideoContainerFormat");
            element1.InnerText = VideoContainerFormat;
            xmlNode.AppendChild(element1);

            element1 = doc.CreateElement("VideoStreamFormat");
            element1.InnerText = VideoStreamFormat;
            xmlNode.AppendChild(element1);
            
            element1 = doc.CreateElement("Width");
            element1.InnerText = Width.ToString(CultureInfo.InvariantCulture);
            xmlNode.AppendChild(element1);

            element1 = doc.CreateElement("Height");
            element1.InnerText = Height.ToString(CultureInfo.InvariantCulture);
            xmlNode.AppendChild(element1);

            element1 = doc.CreateElement("BitRate");
            element1.InnerText = Bitrate.ToString(CultureInfo.InvariantCulture);
            xmlNode.AppendChild(element1);

            element1 = doc.CreateElement("AudioStreamFormat");
            element1.InnerText = AudioStreamFormat;
            xmlNode.AppendChild(element1);

            element1 = doc.CreateElement("best");
            element1.InnerText = BestPath;
            xmlNode.AppendChild(element1);
        }
        #endregion
    }
}
