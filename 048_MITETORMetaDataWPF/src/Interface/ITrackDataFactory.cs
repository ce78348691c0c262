/*
 * Declares four ways to create TrackData: from a file name, empty with only an id, from file
 * lookup values, or from a CD lookup that takes both track values and disc values.
 */
using System.Collections.Generic;
using MITETOR.MetaDataWPF.Data;

namespace MITETOR.MetaDataWPF.Interface
{
	public interface ITrackDataFactory
	{
		TrackData CreateTrackDataForFile(string filename);
		TrackData CreateEmptyTrackData(string id);
		TrackData CreateTrackDataForFileLookup(string id, IDictionary<string, object> values);
		TrackData CreateTrackDataForCdLookup(string id, IDictionary<string, object> trackValues, IDictionary<string, object> cdValues);
	}
}
