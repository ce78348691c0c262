/*
 * Turns flat key/value dictionaries from a CD lookup into a DiscInfo, complete with its
 * AdvancedDiscInfo and its TrackData list. CreateDiscInfo runs three steps in a fixed order:
 * top-level fields and unmapped keys first, then advanced fields, then tracks. Track identifiers
 * are built from the album already stored on the disc, which is why tracks come last. Each value
 * is found by asking AssociatedMetaData for the metadata key tied to a property, so the input
 * dictionaries must use those same keys. Track objects come from the injected track factory, and
 * the raw album art value is handed to the injected album art factory.
 */
using System.Collections.Generic;
using MITETOR.MetaDataWPF.Attributes;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.Utils.Client.Extensions;

namespace MITETOR.MetaDataWPF.Factory
{
    /// <summary>
    /// Overview of the mapping that takes place: SimpleDiscInfo - Cd Info(text file)
    /// -[CreateDiscInfo]-> DiscInfo - CompleteDiscInfo(internal database)
    /// -[SimpleDiscInfoFactory]-> SimpleDiscInfo - Omi Info(tagger file).
    /// </summary>
    public class DiscInfoFactory : IDiscInfoFactory
    {
        /// <summary>
        /// Builds each TrackData from one track dictionary plus the disc-level values; only
        /// FillWithTrackData uses it.
        /// </summary>
        private ITrackDataFactory TrackDataFactory { get; set; }
        private IAlbumArtFactory AlbumArtFactory { get; set; }
        /// <summary>
        /// Supplies MappedKeys, the keys that have a DiscInfo property; any other input key is kept
        /// as an unmapped property.
        /// </summary>
        private IDiscInfoPropertyMapper DiscInfoPropertyMapper { get; set; }

        public DiscInfoFactory(ITrackDataFactory trackDataFactory, IAlbumArtFactory albumArtFactory, IDiscInfoPropertyMapper discInfoPropertyMapper)
        {
            TrackDataFactory = trackDataFactory;
            AlbumArtFactory = albumArtFactory;
            DiscInfoPropertyMapper = discInfoPropertyMapper;
        }

        public DiscInfo CreateDiscInfo(IDictionary<string, object> values, IList<IDictionary<string, object>> tracks)
        {
            //Create DiscInfo instance with the (mandatory) album title as the DiscInfoId.
            string album = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(DiscInfo).GetProperty("Album")), "") as string;
            // Tracks starts as an empty list because FillWithTrackData only appends to it. The
            // album may be null when the stored value is not a string, since as yields null rather
            // than throwing.
            var discInfo = new DiscInfo(album) { Tracks = new List<TrackData>() };

            // Must run before FillWithTrackData, which reads discInfo.Album to build track
            // identifiers; this call also reassigns Album from the same key.
            FillWithNormalDiscInfo(discInfo, values);
            FillWithAdvancedDiscInfo(discInfo, values);

            FillWithTrackData(discInfo, values, tracks, discInfo.Album);

            return discInfo;
        }

        private void FillWithTrackData(DiscInfo discInfo, IDictionary<string, object> values, IList<IDictionary<string, object>> tracks, string album)
        {
            foreach (var track in tracks)
            {
                var trackTitle = track.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(TrackData).GetProperty("Title")), "") as string;
                // The identifier is the album and the title joined by a hyphen: album "Live" and
                // title "Intro" give "Live-Intro", and a missing title gives "Live-". The full
                // disc-level values are passed along too.
                var trackData = TrackDataFactory.CreateTrackDataForCdLookup(string.Format("{0}-{1}", album, trackTitle), track, values);
                discInfo.Tracks.Add(trackData);
            }
        }

        private void FillWithNormalDiscInfo(DiscInfo discInfo, IDictionary<string, object> values)
        {
            discInfo.Album = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(discInfo.GetType().GetProperty("Album")), "") as string;
            discInfo.Year = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(discInfo.GetType().GetProperty("Year")), "") as string;
            discInfo.Artist = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(discInfo.GetType().GetProperty("Artist")), "") as string;
            discInfo.GenreId = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(discInfo.GetType().GetProperty("GenreId")), "") as string;
            discInfo.Genre = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(discInfo.GetType().GetProperty("Genre")), "") as string;
            // Convert.ToBoolean accepts a bool, null (false) or a string such as "True"; a string
            // like "yes" throws FormatException, which CreateDiscInfo does not catch.
            discInfo.Compilation = System.Convert.ToBoolean(values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(discInfo.GetType().GetProperty("Compilation")), false));
            // Passed on as the raw object, possibly null, with no type check here.
            var albumArtObject = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(discInfo.GetType().GetProperty("AlbumArt")), null);
            AlbumArtFactory.PrepareLazyLoadingAlbumArt(discInfo, albumArtObject);

            //unmapped are the CD database keys that fall outside the boundaries of the omi tagger
            foreach (var entry in values)
            {
                var keys = DiscInfoPropertyMapper.MappedKeys;
                // Keys absent from MappedKeys are copied unchanged so SimpleDiscInfoFactory can
                // write them back later; a key "X" with no DiscInfo property lands in
                // UnmappedProperties["X"].
                if (!keys.Contains(entry.Key))
                {
                    discInfo.UnmappedProperties[entry.Key] = entry.Value;
                }
            }
        }

        private void FillWithAdvancedDiscInfo(DiscInfo discInfo, IDictionary<string, object> values)
        {
            // Every advanced field is a string read with "" as the fallback, and a non-string
            // value becomes null through as. The new object replaces any AdvancedDiscInfo already
            // on discInfo.
            var advancedDiscInfo = new AdvancedDiscInfo
                                   {
                                       Composer = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("Composer")), "") as string,
                                       Conductor = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("Conductor")), "") as string,
                                       Ensemble = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("Ensemble")), "") as string,
                                       Performer = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("Performer")), "") as string,
                                       RecordLabel = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("RecordLabel")), "") as string,
                                       DiscNo = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("DiscNo")), "") as string,
                                       TotalDiscs = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("TotalDiscs")), "") as string,
                                       Credits = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("Credits")), "") as string,
                                       Notes = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("Notes")), "") as string,
                                       EnsembleType = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("EnsembleType")), "") as string,
                                       PerformerInstrument = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("PerformerInstrument")), "") as string,
                                       PerformerInstrumentType = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("PerformerInstrumentType")), "") as string,
                                       YearComposed = values.SafeValueForKey(AssociatedMetaData.GetMetaDataKeyForProperty(typeof(AdvancedDiscInfo).GetProperty("YearComposed")), "") as string
                                   };
            discInfo.AdvancedDiscInfo = advancedDiscInfo;
        }
    }
}
