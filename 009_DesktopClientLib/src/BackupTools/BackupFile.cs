/*
 * Reads the metadata of a backup archive. The archive is opened as a zip, its "_header" entry is
 * extracted into memory, and that entry is decoded field by field as protocol buffer tags into a
 * BackupInfo. isValidBackup only checks that getBackupInfo returns non-null, so a file counts as
 * valid exactly when its header decodes.
 */
using System;
using Google.ProtocolBuffers;
using System.IO;
using System.IO.Compression;


namespace DesktopClientLib.BackupTools
{
	public class BackupFile
	{
		public const string BACKUP_DIRECTORY	    = "EllemexBackItUp";
		public const string BACKUP_FILE_EXT		    = ".bin";
	    public const string BACKUP_HEADER_ENTRY 	= "_header";
        public const int    BACKUP_HEADER_VERSION   = 1;

        /// <summary>
        /// Field numbers of the header entries; FIELD_EOF marks the end of the header, and its bool
        /// payload is read and dropped.
        /// </summary>
        private const int FIELD_EOF                     = 0xffff;
        private const int FIELD_VERSION                 = 0x01;
        private const int FIELD_TIMESTAMP               = 0x02;
        private const int FIELD_TITLE                   = 0x03;
        private const int FIELD_SDK_VERSION             = 0x04;
        private const int FIELD_DEVICE_ID               = 0x05;
        private const int FIELD_DEVICE_SOFTWARE_VERSION = 0x06;
        private const int FIELD_AUTOBACKUP              = 0x07;

	    public static bool isValidBackup(String file)
	    {
            return (getBackupInfo(file) != null);
	    }

	    /// <summary>
	    /// Returns null instead of throwing when the file is not a readable zip, has no "_header"
	    /// entry, or its header holds an unknown field, because every exception is caught. Once
	    /// opened, the zip is closed through the finally block.
	    /// </summary>
	    public static BackupInfo getBackupInfo(String file)
	    {
            try
            {
                ZipStorer zip = ZipStorer.Open(file, FileAccess.Read);
                try
                {
                    var dir = zip.ReadCentralDir();
                    foreach (var zfe in dir)
                    {
                        if (zfe.FilenameInZip.Equals(BACKUP_HEADER_ENTRY))
                        {
                            MemoryStream  fs = new MemoryStream();
                            bool ret = zip.ExtractFile(zfe, fs);
                            // Rewinds so decoding starts at the first header byte and not at the
                            // end position left by the extraction.
                            fs.Seek(0, SeekOrigin.Begin);
                            // If extraction fails, the loop goes on scanning the remaining
                            // entries.
                            if (ret)
                            {
                                BackupInfo b = createFromStream(fs, file);
                                return b;
                            }
                        }
                    }
                }
                finally
                {
                    zip.Close();
                }
            }
            catch (InvalidDataException)	{}
            catch {;}
            return null;
	    }

        /// <summary>
        /// The value type read for each field is chosen by its field number alone, not by the tag's
        /// wire type. For example, tag 8 gives field 1 and an int32 version, and tag 26 gives field
        /// 3 and a string title.
        /// </summary>
        private static BackupInfo createFromStream(Stream stream, String file)
        {
            CodedInputStream input = CodedInputStream.CreateInstance(stream);
            BackupInfo info = new BackupInfo(null);
            int field;
            do
            {
                uint tag = input.ReadTag();
                field = WireFormat.GetTagFieldNumber(tag);
                switch (field)
                {
                    case FIELD_VERSION:
                        info.version = input.ReadInt32();
                        break;
                    case FIELD_TIMESTAMP:
                        info.timestamp = input.ReadInt64();
                        break;
                    case FIELD_TITLE:
                        info.title = input.ReadString();
                        break;
                    case FIELD_SDK_VERSION:
                        info.sdkVersion = input.ReadInt32();
                        break;
                    case FIELD_DEVICE_ID:
                        info.deviceId = input.ReadString();
                        break;
                    case FIELD_DEVICE_SOFTWARE_VERSION:
                        info.deviceSoftwareVersion = input.ReadString();
                        break;
                    case FIELD_AUTOBACKUP:
                        info.autobackup = input.ReadBool();
                        break;
                    case FIELD_EOF:
                        input.ReadBool();
                        break;
                    default:
                        // A single unrecognized field rejects the whole header.
                        return null;
                }
            } while (!input.IsAtEnd && field != FIELD_EOF);
            return info;
        }
    }
}
