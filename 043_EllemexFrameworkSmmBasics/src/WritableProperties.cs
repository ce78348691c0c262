/*
 * Lists, as legacy id strings, the properties that PropertyKeyFactory.WritableProperties resolves
 * into its set of writable keys; an entry that no key maps to makes that property throw
 * SmmException on first read.
 */
namespace Ellemex.Framework.SmmBasics
{
    static class WritableProperties
    {
        /// <summary>
        /// Returns a new array on each call, so no caller can change the list that later calls see.
        /// </summary>
        public static string[] Get()
        {
            // Entries that end in a dot get "0" appended by the factory before lookup, so
            // "NMDS.MetaData.CoverArtBackImage." is looked up as
            // "NMDS.MetaData.CoverArtBackImage.0". All entries start with prefixes that
            // IsAllowedCustomKey rejects, so they can only be reached as legacy ids. The factory
            // puts the results into a HashSet, so the order here does not matter.
            return new string[]
                       {
                           "NMDS.MetaData.Creator",
                           "NMDS.MetaData.Title",
                           "NMDS.MetaData.Album",
                           "NMDS.MetaData.AlbumArtist",
                           "NMDS.MetaData.DiscNumber",
                           "NMDS.MetaData.Genre",
                           "NMDS.MetaData.Comment",
                           "NMDS.MetaData.Composer",
                           "NMDS.MetaData.Director",
                           "NMDS.MetaData.GracenoteFileID",
                           "NMDS.MetaData.GracenoteExtData",
                           "NMDS.MetaData.TrackNumber",
                           "NMDS.MetaData.ProductionYear",
                           "NMDS.MetaData.ReplayGainTrackGain",
                           "NMDS.MetaData.ReplayGainTrackPeak",
                           "NMDS.MetaData.ReplayGainAlbumGain",
                           "NMDS.MetaData.ReplayGainAlbumPeak",
                           "NMDS.MetaData.CoverArtFrontMimeType.",
                           "NMDS.MetaData.CoverArtFrontImage.",
                           "NMDS.MetaData.CoverArtFrontDescription.",
                           "NMDS.MetaData.CoverArtBackMimeType.",
                           "NMDS.MetaData.CoverArtBackImage.",
                           "NMDS.MetaData.CoverArtBackDescription.",
                           "NMDS.MetaData.CoverArtBookletMimeType.",
                           "NMDS.MetaData.CoverArtBookletImage.",
                           "NMDS.MetaData.CoverArtBookletDescription.",
                           "NMDS.MetaData.CoverArtOtherMimeType.",
                           "NMDS.MetaData.CoverArtOtherImage.",
                           "NMDS.MetaData.CoverArtOtherDescription.",
                           "NMDS.MetaData.Exif.ThumbnailFile",
                           "NMDS.MetaData.Exif.GPSLatitudeRef",
                           "NMDS.MetaData.Exif.GPSLatitude",
                           "NMDS.MetaData.Exif.GPSLongitudeRef",
                           "NMDS.MetaData.Exif.GPSLongitude",
                           "NMDS.MetaData.Exif.DateTimeOriginal",
                           "NMDS.MetaData.SubTitle",
                           "NMDS.MetaData.NumberOfTracks",
                           "NMDS.UserData.Rating",
                           "NMDS.MetaData.Summary",
                           "NMDS.MetaData.Subject",
                           "NMDS.MetaData.Producer",
                           "NMDS.MetaData.OfficialWWW",
                           "NMDS.MetaData.Studio",
                           "NMDS.MetaData.ReleaseDate",
                           "NMDS.UserData.HeadwordList"
                       };
        }
    }
}
