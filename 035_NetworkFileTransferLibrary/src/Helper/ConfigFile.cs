using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using NetworkFileTransferLibrary.Exceptions;

namespace NetworkFileTransferLibrary.Helper
{
    /// <summary>
    /// Manage config file.
    /// </summary>
    public class ConfigFile
    {
        /// <summary>
        /// Nothing is read or checked here. The file is first opened on the first value access.
        /// </summary>
        public ConfigFile(string filePath)
        {
            FilePath = filePath;
            iniStream = new IniStream(filePath);
        }

        public string FilePath { get; private set; }

        /// <summary>
        /// Get or Set the key's value in DownloadConfigFile section.
        /// </summary>
        public string this[string key]
        {
            // A value is read from the file once and then served from the cache, so later edits to
            // the file by anyone else are not seen. A missing or empty key makes IniStream throw,
            // and nothing is cached.
            get
            {
                string value = null;
                if (Values.TryGetValue(key, out value))
                {
                    return value;
                }
                string fileValue = iniStream.ReadValue(Section, key, "");
                Values[key] = fileValue;
                return fileValue;
            }
            set
            {
                // A null value is ignored and the key keeps its old value. The cache is updated
                // before the write, and a failed write is only traced, so after such a failure the
                // cache and the file can differ.
                if (value != null)
                {
                    Values[key] = value;
                    iniStream.WriteValue(Section, key, value.ToString());
                }
            }
        }

        public string Id
        {
            get { return this[KeyOfTaskId]; }
            set { this[KeyOfTaskId] = value; }
        }

        public string Version
        {
            get { return this[KeyOfVersion]; }
        }

        public string Tag
        {
            get { return this[KeyOfTag]; }
            set { this[KeyOfTag] = value; }
        }

        public string LocalPath
        {
            get { return this[KeyOfLocalPath]; }
            set { this[KeyOfLocalPath] = value; }
        }

        public string ServerPath
        {
            get { return this[KeyOfServerPath]; }
            set { this[KeyOfServerPath] = value; }
        }

        public string Cookie
        {
            get { return this[KeyOfCookie]; }
            set { this[KeyOfCookie] = value; }
        }

        public string UserName
        {
            get { return this[KeyOfUsername]; }
            set { this[KeyOfUsername] = value; }
        }

        public string Password
        {
            get { return this[KeyOfPassword]; }
            set { this[KeyOfPassword] = value; }
        }

        /// <summary>
        /// An empty value would make IniStream throw on the next read. The setter therefore stores
        /// DefaultDescription for null or empty input, and the getter maps that text back to null.
        /// </summary>
        public string Description
        {
            get
            {
                var des = this[KeyOfDescription];
                if(des == Properties.Settings.Default.DefaultDescription)
                {
                    return null;
                }
                return des;
            }
            set
            {
                if(string.IsNullOrEmpty(value))
                {
                    this[KeyOfDescription] = Properties.Settings.Default.DefaultDescription;
                    return;
                }
                this[KeyOfDescription] = value;
            }
        }

        /// <summary>
        /// Get or set the value of Title in config file.
        /// </summary>
        public string Title
        {
            get { return this[KeyOfTitle];}
            set { this[KeyOfTitle] = value; }
        }

        /// <summary>
        /// Get the value of Protocol in config file. If the value isn't invalid, throws a FormatException.
        /// </summary>
        /// <returns>Return the protocol in config file.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "throw an exception")]
        public TaskProtocol GetProtocol()
        {
            string strProtocol = this[KeyOfProtocol];
            // With a string argument, IsDefined accepts only an exact, case-sensitive member name.
            // For example "FTP" passes, while "ftp" and "2" throw.
            if (!Enum.IsDefined(typeof(TaskProtocol), strProtocol))
            {
                throw new NetworkFileTransferFormatException("bad file.");
            }
            return (TaskProtocol)Enum.Parse(typeof(TaskProtocol), strProtocol);
        }

        /// <summary>
        /// Set the value of Protocol in  config file.
        /// </summary>
        /// <param name="protocol">New protocol to set to.</param>
        public void SetProtocol(TaskProtocol protocol)
        {
            this[KeyOfProtocol] = protocol.ToString();
        }

        /// <summary>
        /// Get or set the value of TargetFileName in config file.
        /// </summary>
        public string TargetFileName
        {
            get { return this[KeyOfTargetFileName]; }
            set { this[KeyOfTargetFileName] = value; }
        }

        /// <summary>
        /// Get or set the value of TargetFileDirectory in config file.
        /// </summary>
        public string TargetFileDirectory
        {
            get { return this[KeyOfTargetFileDirectory]; }
            set { this[KeyOfTargetFileDirectory] = value; }
        }

        public string TempFilePath
        {
            get { return this[KeyOfTempFilePath]; }
            set { this[KeyOfTempFilePath] = value; }
        }


        /// <summary>
        /// Get the value of State in config file. If the value isn't invalid, throws a FormatException.
        /// </summary>
        /// <returns>Return the state in config file.</returns>
        public TaskState GetState()
        {
            string strState = this[KeyOfState];
            if (!Enum.IsDefined(typeof(TaskState), strState))
            {
                throw new NetworkFileTransferFormatException("bad file.");
            }
            // The ignoreCase flag has no effect here, because IsDefined has already required the
            // exact name.
            return (TaskState)Enum.Parse(typeof(TaskState), strState, true);
        }

        /// <summary>
        /// Set the value of State in  config file.
        /// </summary>
        /// <param name="newValue">New state to set to.</param>
        public void GetState(TaskState newValue)
        {
            this[KeyOfState] = newValue.ToString();
        }

        /// <summary>
        /// Get the value of ContentSize in config file. If the value isn't invalid, throws a FormatException.
        /// </summary>
        /// <returns>Return the size of data to be download.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "throw an exception")]
        public long GetContentSize()
        {
            long size = 0;
            if (!long.TryParse(this[KeyOfContentSize], out size))
            {
                throw new NetworkFileTransferFormatException("bad file.");
            }
            return size;
        }

        /// <summary>
        /// Set the value of ContentSize in config file.
        /// </summary>
        /// <param name="newValue">New size to set to.</param>
        public void SetContentSize(long newValue)
        {
            this[KeyOfContentSize] = newValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get the value of DownloadedSize in config file. If the value isn't invalid, throws a FormatException.
        /// </summary>
        /// <returns>Return the size of downloaded data.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "throw an exception")]
        public long GetDownloadedSize()
        {
            long size = 0;
            if (!long.TryParse(this[KeyOfDownloadedSize], out size))
            {
                throw new NetworkFileTransferFormatException("bad file.");
            }
            return size;
        }

        /// <summary>
        /// Set the value of DownloadedSize in config file.
        /// </summary>
        /// <param name="newValue">New size to set to.</param>
        public void SetDownloadedSize(long newValue)
        {
            this[KeyOfDownloadedSize] = newValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get the value of ConsumedTime in config file. If the value isn't invalid, throws a FormatException.
        /// </summary>
        /// <returns>Return the ConsumedTime.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "throw an exception")]
        public TimeSpan GetConsumedTime()
        {
            TimeSpan time;
            if (!TimeSpan.TryParse(this[KeyOfConsumedTime], out time))
            {
                throw new NetworkFileTransferFormatException("bad file.");
            }
            return time;
        }

        /// <summary>
        /// Set the value of ConsumedTime in config file.
        /// </summary>
        /// <param name="newValue">New ConsumedTime to set to.</param>
        public void SetConsumedTime(TimeSpan newValue)
        {
            // TimeSpan.ToString uses the constant format, which TryParse reads back. For example,
            // 1 day 2 h 3 min 4 s is written as "1.02:03:04".
            this[KeyOfConsumedTime] = newValue.ToString();
        }

        /// <summary>
        /// Get the value of SegmentCount in config file. If the value isn't invalid, throws a FormatException.
        /// </summary>
        /// <returns>Return the SegmentCount.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "throw an exception")]
        public int GetSegments()
        {
            // -1 means the count has not been loaded yet. The file is read only on the first call.
            if (segments == -1)
            {
                // A missing key makes IniStream throw NetworkFileTransferFormatException.
                var value = GetInitString(SectionSegments, KeyOfSegmentCount);
                if (!int.TryParse(value, out segments))
                {
                    throw new NetworkFileTransferFormatException("bad file.");
                }
            }
            return segments;
        }

        /// <summary>
        /// Set the value of SegmentCount in config file.
        /// </summary>
        /// <param name="newValue">New SegmentCount to set to.</param>
        public void SetSegments(int newValue)
        {
            // The cache is set first, so GetSegments returns the new count without reading the
            // file again.
            segments = newValue;
            iniStream.WriteValue(SectionSegments, KeyOfSegmentCount, newValue.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Get the value of Segment in config file. If the value isn't invalid, throws a FormatException.
        /// </summary>
        /// <returns>Return a segment info.</returns>
        public string GetSegment(int index)
        {
            // The key is "Segment" followed by the index. For example, index 3 reads key
            // "Segment3" in section "Segments". Invariant culture keeps the digits ASCII.
            return GetInitString(SectionSegments, KeySegment + index.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Set the value of a Segment in config file.
        /// </summary>
        /// <param name="index">Index of the segment.</param>
        /// <param name="newValue">New segment info to set to.</param>
        public void SetSegment(int index, string newValue)
        {
            // SegmentCount is not changed here. Callers keep the count and the written segments
            // consistent.
            iniStream.WriteValue(SectionSegments, KeySegment + index.ToString(CultureInfo.InvariantCulture), newValue);
        }

        private string GetInitString(string section, string key)
        {
            var value = iniStream.ReadValue(section, key, "");
            if (string.IsNullOrEmpty(value))
            {
                throw new FormatException("Not a config file!!!");
            }
            return value;
        }

        /// <summary>
        /// These names are the on-disk format. Renaming any section or key makes existing config
        /// files unreadable.
        /// </summary>
        private const string Section = "DownloadConfigFile";
        private const string SectionSegments = "Segments";
        private const string KeyOfTaskId = "TaskId";
        private const string KeyOfVersion = "Version";
        private const string KeyOfTag = "Tag";
        private const string KeyOfLocalPath = "LocalPath";
        private const string KeyOfServerPath = "ServerPath";
        private const string KeyOfCookie = "Cookie";
        private const string KeyOfUsername = "Username";
        private const string KeyOfPassword = "Password";
        private const string KeyOfDescription = "Description";
        private const string KeyOfTitle = "Title";
        private const string KeyOfProtocol = "Protocol";
        /// <summary>
        /// The stored key names differ from the property names ("TargetFileNamePath" for
        /// TargetFileName), so match on the constant, not the property.
        /// </summary>
        private const string KeyOfTargetFileName = "TargetFileNamePath";
        private const string KeyOfTargetFileDirectory = "TargetFileDirectoryPath";
        private const string KeyOfTempFilePath = "TempFilePath";
        private const string KeyOfState = "State";
        private const string KeyOfContentSize = "ContentSize";
        private const string KeyOfDownloadedSize = "DownloadedSize";
        private const string KeyOfConsumedTime = "ConsumedTime";
        private const string KeyOfSegmentCount = "SegmentCount";
        private const string KeySegment = "Segment";

        private IniStream iniStream;

        /// <summary>
        /// Only keys in the DownloadConfigFile section are cached. Segment values are read from the
        /// file on every call.
        /// </summary>
        private Dictionary<string, string> Values = new Dictionary<string, string>();

        private int segments = -1;
    }
}
