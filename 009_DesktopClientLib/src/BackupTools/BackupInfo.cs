/*
 * Holds a backup's descriptive metadata (title, timestamp, format and SDK versions, source
 * device); the constructor fills in the title and fixed version numbers.
 */
using InTheHand.Net;
using InTheHand.Net.Sockets;
using Google.ProtocolBuffers;
using DesktopClientLib;
using DesktopClientLib.ServiceHttpClient;

namespace DesktopClientLib.BackupTools
{	
	public class BackupInfo
	{
		public int version;
		public long timestamp;
		public string title;
		public bool autobackup;
		
		public int sdkVersion;
		public string deviceId;
		public string deviceSoftwareVersion;
		
		/// <summary>
		/// timestamp stays 0, autobackup false and deviceSoftwareVersion null until set after
		/// construction.
		/// </summary>
		public BackupInfo(string name)
		{
			this.title = name;
			this.sdkVersion = 7;
			this.version = 1;
			this.deviceId = null;
		}
	}
}
