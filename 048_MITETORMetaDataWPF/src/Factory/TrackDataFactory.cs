/*
 * Builds TrackData objects from three sources: tags read from an existing file through
 * MetaDataAccessor, a dictionary of looked-up values for a file, or a pair of track and disc
 * dictionaries from a CD lookup. Each field is resolved the same way: AssociatedMetaData gives the
 * metadata key attached to the matching property of TrackData, AdvancedTrackData or DiscInfo, and
 * that key is read from the source. The raw album art value is handed to the album art factory for
 * lazy loading. The lookup paths also copy source keys that the property mapper does not list into
 * UnmappedProperties.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using MITETOR.MetaDataWPF.Attributes;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.IO;
using MITETOR.Utils.Client.Extensions;

#endregion

namespace MITETOR.MetaDataWPF.Factory
{
    /// <summary>
    /// Both collaborators are set only by the constructor; the album art factory is used by every
    /// creation path except CreateEmptyTrackData, and the mapper only by the two lookup paths.
    /// </summary>
    public class TrackDataFactory : ITrackDataFactory
    {
        private IAlbumArtFactory AlbumArtFactory { get; set; }
        private ITrackDataPropertyMapper TrackDataPropertyMapper { get; set; }

        public TrackDataFactory(IAlbumArtFactory albumArtFactory, ITrackDataPropertyMapper trackDataPropertyMapper)
        {
            AlbumArtFactory = albumArtFactory;
            TrackDataPropertyMapper = trackDataPropertyMapper;
        }

        #region ITrackDataFactory Members

        /// <summary>
        /// Returns null when the file does not exist, so callers must handle null; otherwise a
        /// TrackData is returned even when reading fails. An IOException while reading tags is
        /// swallowed, leaving fields set before the failure and defaults after it, and the title
        /// fallback below still runs.
        /// </summary>
        public TrackData CreateTrackDataForFile(string filename)
        {
            if (!File.Exists(filename))
            {
                return null;
            }
            var trackData = new TrackData(filename);

            try
            {
                var metaDataAccessor = new MetaDataAccessor(filename);

                // The property names are passed as strings, so they must match the property names
                // declared on TrackData for the right metadata key to be found.
                trackData.Title = metaDataAccessor.GetMetaData(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Title"))) as string;

                trackData.Album = metaDataAccessor.GetMetaData(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Album"))) as string;

                trackData.Artist = metaDataAccessor.GetMetaData(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Artist"))) as string;

                trackData.Genre = metaDataAccessor.GetMetaData(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Genre"))) as string;

                // Year and Track go through Convert.ToString rather than an as-string cast, so a
                // numeric tag such as 2004 becomes "2004" and a null value becomes an empty string
                // instead of null.
                trackData.Year = Convert.ToString(metaDataAccessor.GetMetaData(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Year"))));

                trackData.Track = Convert.ToString(metaDataAccessor.GetMetaData(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Track"))));

                // Album art is passed on raw, possibly null; decoding is left to the album art
                // factory.
                var albumArt = metaDataAccessor.GetMetaData(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("AlbumArt")));
                AlbumArtFactory.PrepareLazyLoadingAlbumArt(trackData, albumArt);
            }
            catch (IOException)
            {
            }

            // if no title, we use the file name
            if (string.IsNullOrEmpty(trackData.Title))
            {
                // A Title that is null or empty is replaced from the track Id, e.g. an Id ending
                // in "song.mp3" gives "song".
                trackData.Title = Path.GetFileNameWithoutExtension(trackData.Id);
            }

            return trackData;
        }

        /// <summary>
        /// Produces a placeholder whose only metadata is a title taken from the id's file name
        /// without extension; no album art factory call is made.
        /// </summary>
        public TrackData CreateEmptyTrackData(string id)
        {
            var trackData = new TrackData(id);
            trackData.Title = Path.GetFileNameWithoutExtension(trackData.Id);

            return trackData;
        }

        /// <summary>
        /// Every mapped field is read with an as-string cast, so a value stored under the right key
        /// but as a non-string, such as an integer year, ends up null, unlike the file path, which
        /// converts Year and Track.
        /// </summary>
        public TrackData CreateTrackDataForFileLookup(string id, IDictionary<string, object> values)
        {
            var trackData = new TrackData(id);

            trackData.Title = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Title")), "") as string;

            trackData.Album = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Album")), "") as string;

            trackData.Artist = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Artist")), "") as string;

            trackData.Genre = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Genre")), "") as string;

            trackData.GenreId = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("GenreId")), "") as string;

            trackData.Year = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Year")), "") as string;

            trackData.Track = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Track")), "") as string;

            // if no title, we use the file name
            if (string.IsNullOrEmpty(trackData.Title))
            {
                // The title fallback runs before album art and unmapped properties are handled, so
                // those steps see the final title.
                trackData.Title = Path.GetFileNameWithoutExtension(trackData.Id);
            }

            var albumArt = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("AlbumArt")), null);
            AlbumArtFactory.PrepareLazyLoadingAlbumArt(trackData, albumArt);

            // Keys that the mapper does not recognise are kept on the track rather than dropped,
            // after all mapped fields are set.
            FillWithUnmappedProperties(values, trackData);

            return trackData;
        }

        /// <summary>
        /// Title, Track and the advanced fields come from the per-track dictionary; Album, Genre,
        /// GenreId, Year and album art come from the disc dictionary, keyed by DiscInfo properties.
        /// Unlike the file paths, an empty title is left empty here.
        /// </summary>
        public TrackData CreateTrackDataForCdLookup(string id, IDictionary<string, object> trackValues, IDictionary<string, object> cdValues)
        {
            var trackData = new TrackData(id);

            trackData.Title = trackValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Title")), "") as string;

            trackData.Album = cdValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Album")), "") as string;

            // The compilation flag chooses the artist source: when it is false or absent (default
            // false) every track gets the disc artist; when it converts to true, e.g. from true or
            // "True", each track keeps its own artist.
            if (!Convert.ToBoolean(cdValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(DiscInfo).GetProperty("Compilation")), false)))
            {
                trackData.Artist = cdValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(DiscInfo).GetProperty("Artist")), "") as string;
            }
            else
            {
                trackData.Artist = trackValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Artist")), "") as string;
            }

            trackData.Genre = cdValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(DiscInfo).GetProperty("Genre")), "") as string;

            trackData.GenreId = cdValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(DiscInfo).GetProperty("GenreId")), "") as string;

            trackData.Year = cdValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(DiscInfo).GetProperty("Year")), "") as string;

            // Convert.ToString turns a numeric track number such as 3 into "3"; the as-string cast
            // used elsewhere would give null.
            trackData.Track = Convert.ToString(trackValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(trackData.GetType().GetProperty("Track")), ""));

            // Only the CD path fills AdvancedTrackData, from the per-track values.
            FillWithAdvancedTrackData(trackData, trackValues);

            var albumArt = cdValues.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(DiscInfo).GetProperty("AlbumArt")), null);
            AlbumArtFactory.PrepareLazyLoadingAlbumArt(trackData, albumArt);

            // Unmapped keys are copied from the per-track dictionary only; extra keys in the disc
            // dictionary are not kept.
            FillWithUnmappedProperties(trackValues, trackData);

            return trackData;
        }

        #endregion

        #region Private

        /// <summary>
        /// Builds a new AdvancedTrackData from the same dictionary and replaces whatever the track
        /// held before; non-string values under these keys become null through the as-string casts.
        /// </summary>
        private void FillWithAdvancedTrackData(TrackData trackData, IDictionary<string, object> values)
        {
            var advancedTrackData = new AdvancedTrackData();

            advancedTrackData.Composer = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(advancedTrackData.GetType().GetProperty("Composer")), "") as string;

            advancedTrackData.Conductor = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(advancedTrackData.GetType().GetProperty("Conductor")), "") as string;

            advancedTrackData.Ensemble = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(advancedTrackData.GetType().GetProperty("Ensemble")), "") as string;

            advancedTrackData.Performer = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(advancedTrackData.GetType().GetProperty("Performer")), "") as string;

            advancedTrackData.EnsembleType = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(advancedTrackData.GetType().GetProperty("EnsembleType")), "") as string;

            advancedTrackData.PerformerInstrumentType = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(advancedTrackData.GetType().GetProperty("PerformerInstrumentType")), "") as string;

            advancedTrackData.PerformerInstrument = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(advancedTrackData.GetType().GetProperty("PerformerInstrument")), "") as string;

            trackData.AdvancedTrackData = advancedTrackData;
        }

        /// <summary>
        /// For each key absent from MappedKeys, copies its value into UnmappedProperties,
        /// overwriting any entry already stored under that key; MappedKeys is reread on every
        /// iteration.
        /// </summary>
        private void FillWithUnmappedProperties(IDictionary<string, object> values, TrackData trackData)
        {
            foreach (var key in values.Keys)
            {
                var mappedKeys = TrackDataPropertyMapper.MappedKeys;
                if (!mappedKeys.Contains(key))
                {
                    trackData.UnmappedProperties[key] = values[key];
                }
            }
        }

        #endregion
    }
}
