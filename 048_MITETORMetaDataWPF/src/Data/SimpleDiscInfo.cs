using System.Collections.Generic;
using MITETOR.Utils.Client.Interface;
using MITETORMetaDataLib;
using NMCoFoundationLib;

namespace MITETOR.MetaDataWPF.Data
{
	/// <summary>
	/// A disc as flat metadata dictionaries, one for the disc and one per track; it hands itself to
	/// the native side as an INOSMDDiscInfo, converting through Converter.
	/// </summary>
	public class SimpleDiscInfo : INOSMDDiscInfo
	{
		public SimpleDiscInfo()
		{
			MetaData = new Dictionary<string, object>();
			Tracks = new List<IDictionary<string, object>>();
		}

		public INMCoFoundationConverter Converter { get; set; }

		public IDictionary<string, object> MetaData { get; set; }

		public IList<IDictionary<string, object>> Tracks { get; set; }

		#region INOSMDDiscInfo

		public INMCFConstStringVariantDictionary GetDiscProperties()
		{
			return Converter.CSDictionaryToStringVariantDictionary(MetaData);
		}

		public uint GetTrackCount()
		{
			return (uint)Tracks.Count;
		}

		public INMCFConstStringVariantDictionary GetTrackProperties(uint trackIndex)
		{
			return Converter.CSDictionaryToStringVariantDictionary(Tracks[(int)trackIndex]);
		}

		#endregion
	}
}
