/*
 * Names every metadata property the contracts expose as a COM-visible enumeration, attaching to
 * each key a MetadataIdMapping that carries a dotted string identifier and an ExtractionLevel. No
 * member has an explicit value, so each key's number is its position in the declaration: None is
 * 0, Album is 1, and Protocol, the last, is 193. Most identifiers sit under NMDS.MetaData, a
 * smaller group sits under NMDS.UserData, and several identifiers are shared by two keys that
 * differ only in ExtractionLevel. The identifier is the attribute string, not the member name, and
 * the two are spelled differently in several places.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// COM clients see these keys as plain integers. Inserting, removing or reordering a member
    /// changes the number of every member after it for any caller built against the old order.
    /// Appending after Protocol leaves all existing values unchanged.
    /// </summary>
    [Guid("0C4173B2-1606-43A6-B18B-F45F8EBF1BE0")]
    [ComVisible(true)]
    public enum PredefinedPropertyKey
    {
        /// <summary>
        /// Must be the 0 value for localization and CLSID switches.
        /// </summary>
        None,

        /// <summary>
        /// Album gets 1 because it directly follows None. Each later key counts up by one in
        /// declaration order, so Title is 11 and Subtitle is 12.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.Album", ExtractionLevel.Fast)]
        Album,

        [MetadataIdMapping("NMDS.MetaData.AlbumArtist", ExtractionLevel.Fast)]
        AlbumArtist,

        [MetadataIdMapping("NMDS.MetaData.DiscNumber", ExtractionLevel.Fast)]
        DiscNumber,

        [MetadataIdMapping("NMDS.MetaData.Comment", ExtractionLevel.Fast)]
        Comment,

        [MetadataIdMapping("NMDS.MetaData.Summary", ExtractionLevel.Fast)]
        Summary,

        [MetadataIdMapping("NMDS.MetaData.Keywords", ExtractionLevel.Fast)]
        Keywords,

        [MetadataIdMapping("NMDS.MetaData.Creator", ExtractionLevel.Fast)]
        Creator,

        [MetadataIdMapping("NMDS.MetaData.Genre", ExtractionLevel.Fast)]
        Genre,

        [MetadataIdMapping("NMDS.MetaData.ProductionYear", ExtractionLevel.Fast)]
        ProductionYear,

        [MetadataIdMapping("NMDS.MetaData.ReleaseDate", ExtractionLevel.Fast)]
        ReleaseDate,

        [MetadataIdMapping("NMDS.MetaData.Title", ExtractionLevel.Fast)]
        Title,

        /// <summary>
        /// The member is spelled Subtitle, but its identifier uses SubTitle. Matching by identifier
        /// has to use the attribute string, because a name built from the member would differ in
        /// case.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.SubTitle", ExtractionLevel.Fast)]
        Subtitle,

        /// <summary>
        /// TitleOrFileName is a key in its own right with its own identifier, separate from both
        /// Title and FileName.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.TitleOrFileName", ExtractionLevel.Fast)]
        TitleOrFileName,

        [MetadataIdMapping("NMDS.MetaData.FileName", ExtractionLevel.Fast)]
        FileName,

        [MetadataIdMapping("NMDS.MetaData.FileExtension", ExtractionLevel.Fast)]
        FileExtension,

        /// <summary>
        /// Keys ending in _Deprecated keep both their position and their identifier mapping.
        /// ParentURI_Deprecated holds 16 and ParentFolderName_Deprecated holds 17, so deleting
        /// either would renumber every key below them.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.ParentURI", ExtractionLevel.Fast)]
        ParentURI_Deprecated,

        [MetadataIdMapping("NMDS.MetaData.ParentFolderName", ExtractionLevel.Fast)]
        ParentFolderName_Deprecated,

        [MetadataIdMapping("NMDS.MetaData.IsDirectory", ExtractionLevel.Fast)]
        IsDirectory,

        [MetadataIdMapping("NMDS.MetaData.TrackNumber", ExtractionLevel.Fast)]
        TrackNumber,

        /// <summary>
        /// The member ends in Id while the identifier ends in FreeDBID. GracenoteFileId follows the
        /// same pattern, with FileID in its identifier.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.FreeDBID", ExtractionLevel.Fast)]
        FreeDBId,

        [MetadataIdMapping("NMDS.MetaData.GracenoteFileID", ExtractionLevel.Fast)]
        GracenoteFileId,

        [MetadataIdMapping("NMDS.MetaData.GracenoteExtData", ExtractionLevel.Fast)]
        GracenoteExtData,

        [MetadataIdMapping("NMDS.MetaData.ReplayGainTrackGain", ExtractionLevel.Fast)]
        ReplayGainTrackGain,

        [MetadataIdMapping("NMDS.MetaData.ReplayGainTrackPeak", ExtractionLevel.Fast)]
        ReplayGainTrackPeak,

        [MetadataIdMapping("NMDS.MetaData.ReplayGainAlbumGain", ExtractionLevel.Fast)]
        ReplayGainAlbumGain,

        [MetadataIdMapping("NMDS.MetaData.ReplayGainAlbumPeak", ExtractionLevel.Fast)]
        ReplayGainAlbumPeak,

        [MetadataIdMapping("NMDS.MetaData.Studio", ExtractionLevel.Fast)]
        Studio,

        [MetadataIdMapping("NMDS.MetaData.Producer", ExtractionLevel.Fast)]
        Producer,

        [MetadataIdMapping("NMDS.MetaData.Director", ExtractionLevel.Fast)]
        Director,

        [MetadataIdMapping("NMDS.MetaData.Actors", ExtractionLevel.Fast)]
        Actors,

        [MetadataIdMapping("NMDS.MetaData.Country", ExtractionLevel.Fast)]
        Country,

        [MetadataIdMapping("NMDS.MetaData.Composer", ExtractionLevel.Fast)]
        Composer,

        [MetadataIdMapping("NMDS.MetaData.TextWriter", ExtractionLevel.Fast)]
        TextWriter,

        [MetadataIdMapping("NMDS.MetaData.OriginalArtist", ExtractionLevel.Fast)]
        OriginalArtist,

        /// <summary>
        /// OriginalFile_Deprecated holds 35. Later deprecated keys, OriginalURI_Deprecated and
        /// SourceURIRelative_Deprecated, also keep their slots in the same way.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.OriginalFile", ExtractionLevel.Fast)]
        OriginalFile_Deprecated,

        [MetadataIdMapping("NMDS.MetaData.OriginalReleaseYear", ExtractionLevel.Fast)]
        OriginalReleaseYear,

        [MetadataIdMapping("NMDS.MetaData.OriginalTextWriter", ExtractionLevel.Fast)]
        OriginalTextWriter,

        [MetadataIdMapping("NMDS.MetaData.OriginalTitle", ExtractionLevel.Fast)]
        OriginalTitle,

        [MetadataIdMapping("NMDS.MetaData.OfficialWWW", ExtractionLevel.Fast)]
        OfficialWWW,

        [MetadataIdMapping("NMDS.MetaData.OfficialRadioStationWWW", ExtractionLevel.Fast)]
        OfficialRadioStationWWW,

        [MetadataIdMapping("NMDS.MetaData.OfficialStudioWWW", ExtractionLevel.Fast)]
        OfficialStudioWWW,

        [MetadataIdMapping("NMDS.MetaData.OfficialArtistWWW", ExtractionLevel.Fast)]
        OfficialArtistWWW,

        [MetadataIdMapping("NMDS.MetaData.OfficialAudioFileWWW", ExtractionLevel.Fast)]
        OfficialAudioFileWWW,

        [MetadataIdMapping("NMDS.MetaData.OfficialAudioSourceWWW", ExtractionLevel.Fast)]
        OfficialAudioSourceWWW,

        [MetadataIdMapping("NMDS.MetaData.Category", ExtractionLevel.Fast)]
        Category,

        [MetadataIdMapping("NMDS.MetaData.MimeType", ExtractionLevel.Fast)]
        MimeType,

        [MetadataIdMapping("NMDS.MetaData.UPnPMediaClass", ExtractionLevel.Fast)]
        UPnPMediaClass,

        [MetadataIdMapping("NMDS.MetaData.DLNAProfileName", ExtractionLevel.Fast)]
        DLNAProfileName,

        /// <summary>
        /// DurationEstimated (49) and DurationExact (50) map to the same identifier,
        /// NMDS.MetaData.DurationPrecise, and differ only in ExtractionLevel, Fast against
        /// Thorough. The identifier alone therefore cannot tell these two keys apart, and the word
        /// Estimated in the member name does not appear in its identifier.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.DurationPrecise", ExtractionLevel.Fast)]
        DurationEstimated,

        [MetadataIdMapping("NMDS.MetaData.DurationPrecise", ExtractionLevel.Thorough)]
        DurationExact,

        /// <summary>
        /// Bitrate, MinBitrate and MaxBitrate (51 to 53) are the Fast halves of pairs. Their
        /// Thorough halves, BitrateExact, MinBitrateExact and MaxBitrateExact, share the same
        /// identifiers but sit much further down, at 175 to 177.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.BitRate", ExtractionLevel.Fast)]
        Bitrate,

        [MetadataIdMapping("NMDS.MetaData.MinBitRate", ExtractionLevel.Fast)]
        MinBitrate,

        [MetadataIdMapping("NMDS.MetaData.MaxBitRate", ExtractionLevel.Fast)]
        MaxBitrate,

        [MetadataIdMapping("NMDS.MetaData.TVFormat", ExtractionLevel.Fast)]
        TVFormat,

        /// <summary>
        /// FrameRate (55) pairs with FrameRateExact (178) in the same way: one identifier, two keys
        /// separated only by ExtractionLevel.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.FrameRate", ExtractionLevel.Fast)]
        FrameRate,

        [MetadataIdMapping("NMDS.MetaData.Interlaced", ExtractionLevel.Fast)]
        Interlaced,

        [MetadataIdMapping("NMDS.MetaData.SamplingRate", ExtractionLevel.Fast)]
        SamplingRate,

        [MetadataIdMapping("NMDS.MetaData.SampleSize", ExtractionLevel.Fast)]
        SampleSize,

        [MetadataIdMapping("NMDS.MetaData.Resolution", ExtractionLevel.Fast)]
        Resolution,

        [MetadataIdMapping("NMDS.MetaData.AspectRatio", ExtractionLevel.Fast)]
        AspectRatio,

        [MetadataIdMapping("NMDS.MetaData.ColorDepth", ExtractionLevel.Fast)]
        ColorDepth,

        [MetadataIdMapping("NMDS.MetaData.NumberOfIndexedColorsUsed", ExtractionLevel.Fast)]
        NumberOfIndexedColorsUsed,

        [MetadataIdMapping("NMDS.MetaData.NumberOfChannels", ExtractionLevel.Fast)]
        NumberOfChannels,

        [MetadataIdMapping("NMDS.MetaData.ContainerFormat", ExtractionLevel.Fast)]
        ContainerFormat,

        [MetadataIdMapping("NMDS.MetaData.NumberOfStreams", ExtractionLevel.Fast)]
        NumberOfStreams,

        [MetadataIdMapping("NMDS.MetaData.NumberOfVideoStreams", ExtractionLevel.Fast)]
        NumberOfVideoStreams,

        [MetadataIdMapping("NMDS.MetaData.NumberOfAudioStreams", ExtractionLevel.Fast)]
        NumberOfAudioStreams,

        [MetadataIdMapping("NMDS.MetaData.NumberOfImageStreams", ExtractionLevel.Fast)]
        NumberOfImageStreams,

        /// <summary>
        /// The member is spelled NumberOfSlideshowStreams, while its identifier reads
        /// NumberOfSlideShowStreams with a capital S.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.NumberOfSlideShowStreams", ExtractionLevel.Fast)]
        NumberOfSlideshowStreams,

        [MetadataIdMapping("NMDS.MetaData.StreamNumber", ExtractionLevel.Fast)]
        StreamNumber,

        [MetadataIdMapping("NMDS.MetaData.OriginalStreamNumber", ExtractionLevel.Fast)]
        OriginalStreamNumber,

        [MetadataIdMapping("NMDS.MetaData.StreamType", ExtractionLevel.Fast)]
        StreamType,

        [MetadataIdMapping("NMDS.MetaData.StreamFormat", ExtractionLevel.Fast)]
        StreamFormat,

        [MetadataIdMapping("NMDS.MetaData.CreationTime", ExtractionLevel.Fast)]
        CreationTime,

        [MetadataIdMapping("NMDS.MetaData.CreationTime@Ticks", ExtractionLevel.Fast)]
        CreationTimeTicks,

        [MetadataIdMapping("NMDS.MetaData.ModificationTime", ExtractionLevel.Fast)]
        ModificationTime,
        
        [MetadataIdMapping("NMDS.MetaData.NumberOfTracks", ExtractionLevel.Fast)]
        NumberOfTracks,
        
        /// <summary>
        /// OriginalURI_Deprecated (78) and SourceURIRelative_Deprecated (79) keep both their
        /// identifiers and their places in the numbering.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.OriginalURI", ExtractionLevel.Fast)]
        OriginalURI_Deprecated,
        
        [MetadataIdMapping("NMDS.MetaData.SourceURIRelative", ExtractionLevel.Fast)]
        SourceURIRelative_Deprecated,

        [MetadataIdMapping("NMDS.MetaData.FreeContent", ExtractionLevel.Fast)]
        FreeContent,

        [MetadataIdMapping("NMDS.MetaData.ProtectedContent", ExtractionLevel.Fast)]
        ProtectedContent,

        [MetadataIdMapping("NMDS.MetaData.ProtectionScheme", ExtractionLevel.Fast)]
        ProtectionScheme,

        [MetadataIdMapping("NMDS.MetaData.Unseekable", ExtractionLevel.Fast)]
        Unseekable,

        [MetadataIdMapping("NMDS.MetaData.AsfIndexPresent", ExtractionLevel.Fast)]
        AsfIndexPresent,

        [MetadataIdMapping("NMDS.MetaData.EllemexDigitalAudioProfile", ExtractionLevel.Fast)]
        EllemexDigitalAudioProfile,

        [MetadataIdMapping("NMDS.MetaData.EllemexDigitalVideoProfile", ExtractionLevel.Fast)]
        EllemexDigitalVideoProfile,

        /// <summary>
        /// Subject through PodcastType cover message, contact, task and podcast properties. They
        /// share the NMDS.MetaData prefix and the numbering sequence with the media keys.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.Subject", ExtractionLevel.Fast)]
        Subject,

        [MetadataIdMapping("NMDS.MetaData.Recipients", ExtractionLevel.Fast)]
        Recipients,

        [MetadataIdMapping("NMDS.MetaData.Sender", ExtractionLevel.Fast)]
        Sender,

        [MetadataIdMapping("NMDS.MetaData.JobTitle", ExtractionLevel.Fast)]
        JobTitle,

        [MetadataIdMapping("NMDS.MetaData.Name", ExtractionLevel.Fast)]
        Name,

        [MetadataIdMapping("NMDS.MetaData.Surname", ExtractionLevel.Fast)]
        Surname,

        [MetadataIdMapping("NMDS.MetaData.GivenName", ExtractionLevel.Fast)]
        GivenName,

        [MetadataIdMapping("NMDS.MetaData.MiddleName", ExtractionLevel.Fast)]
        MiddleName,

        /// <summary>
        /// The member Homepage maps to an identifier spelled HomePage.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.HomePage", ExtractionLevel.Fast)]
        Homepage,

        [MetadataIdMapping("NMDS.MetaData.CompanyName", ExtractionLevel.Fast)]
        CompanyName,

        [MetadataIdMapping("NMDS.MetaData.EmailAddresses", ExtractionLevel.Fast)]
        EmailAddresses,

        [MetadataIdMapping("NMDS.MetaData.BusinessFax", ExtractionLevel.Fast)]
        BusinessFax,

        [MetadataIdMapping("NMDS.MetaData.MobilePhone", ExtractionLevel.Fast)]
        MobilePhone,

        [MetadataIdMapping("NMDS.MetaData.BusinessPhone", ExtractionLevel.Fast)]
        BusinessPhone,

        [MetadataIdMapping("NMDS.MetaData.HomePhone", ExtractionLevel.Fast)]
        HomePhone,

        [MetadataIdMapping("NMDS.MetaData.CarPhone", ExtractionLevel.Fast)]
        CarPhone,

        [MetadataIdMapping("NMDS.MetaData.HomeAddress", ExtractionLevel.Fast)]
        HomeAddress,

        [MetadataIdMapping("NMDS.MetaData.BusinessAddress", ExtractionLevel.Fast)]
        BusinessAddress,

        [MetadataIdMapping("NMDS.MetaData.OtherAddress", ExtractionLevel.Fast)]
        OtherAddress,

        [MetadataIdMapping("NMDS.MetaData.StartDate", ExtractionLevel.Fast)]
        StartDate,

        [MetadataIdMapping("NMDS.MetaData.DueDate", ExtractionLevel.Fast)]
        DueDate,

        [MetadataIdMapping("NMDS.MetaData.Completed", ExtractionLevel.Fast)]
        Completed,

        [MetadataIdMapping("NMDS.MetaData.PodcastType", ExtractionLevel.Fast)]
        PodcastType,

        /// <summary>
        /// Each kind of cover art (front, back, booklet, other) has a Count key plus MimeType,
        /// Image and Description keys whose identifiers end in .0. Only that first slot is named
        /// here.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.CoverArtFrontCount", ExtractionLevel.Fast)]
        CoverArtFrontCount,

        [MetadataIdMapping("NMDS.MetaData.CoverArtFrontMimeType.0", ExtractionLevel.Fast)]
        CoverArtFrontMimeType0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtFrontImage.0", ExtractionLevel.Fast)]
        CoverArtFrontImage0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtFrontDescription.0", ExtractionLevel.Fast)]
        CoverArtFrontDescription0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtBackCount", ExtractionLevel.Fast)]
        CoverArtBackCount,

        [MetadataIdMapping("NMDS.MetaData.CoverArtBackMimeType.0", ExtractionLevel.Fast)]
        CoverArtBackMimeType0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtBackImage.0", ExtractionLevel.Fast)]
        CoverArtBackImage0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtBackDescription.0", ExtractionLevel.Fast)]
        CoverArtBackDescription0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtBookletCount", ExtractionLevel.Fast)]
        CoverArtBookletCount,

        [MetadataIdMapping("NMDS.MetaData.CoverArtBookletMimeType.0", ExtractionLevel.Fast)]
        CoverArtBookletMimeType0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtBookletImage.0", ExtractionLevel.Fast)]
        CoverArtBookletImage0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtBookletDescription.0", ExtractionLevel.Fast)]
        CoverArtBookletDescription0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtOtherCount", ExtractionLevel.Fast)]
        CoverArtOtherCount,

        [MetadataIdMapping("NMDS.MetaData.CoverArtOtherMimeType.0", ExtractionLevel.Fast)]
        CoverArtOtherMimeType0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtOtherImage.0", ExtractionLevel.Fast)]
        CoverArtOtherImage0,

        [MetadataIdMapping("NMDS.MetaData.CoverArtOtherDescription.0", ExtractionLevel.Fast)]
        CoverArtOtherDescription0,

        /// <summary>
        /// Chapters follow the cover-art layout: a Count key plus keys for slot 0. They add
        /// ChapterStart.0 alongside the MimeType, Image and Description keys.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.ChapterCount", ExtractionLevel.Fast)]
        ChapterCount,

        [MetadataIdMapping("NMDS.MetaData.ChapterMimeType.0", ExtractionLevel.Fast)]
        ChapterMimeType0,

        [MetadataIdMapping("NMDS.MetaData.ChapterImage.0", ExtractionLevel.Fast)]
        ChapterImage0,

        [MetadataIdMapping("NMDS.MetaData.ChapterDescription.0", ExtractionLevel.Fast)]
        ChapterDescription0,

        [MetadataIdMapping("NMDS.MetaData.ChapterStart.0", ExtractionLevel.Fast)]
        ChapterStart0,

        [MetadataIdMapping("NMDS.MetaData.PictureOrientation", ExtractionLevel.Fast)]
        PictureOrientation,

        [MetadataIdMapping("NMDS.MetaData.LensAperture", ExtractionLevel.Fast)]
        LensAperture,

        [MetadataIdMapping("NMDS.MetaData.Brightness", ExtractionLevel.Fast)]
        Brightness,

        [MetadataIdMapping("NMDS.MetaData.ShutterSpeed", ExtractionLevel.Fast)]
        ShutterSpeed,

        [MetadataIdMapping("NMDS.MetaData.FocalLength", ExtractionLevel.Fast)]
        FocalLength,

        [MetadataIdMapping("NMDS.MetaData.ISO12232Speed", ExtractionLevel.Fast)]
        ISO12232Speed,

        [MetadataIdMapping("NMDS.MetaData.CameraModel", ExtractionLevel.Fast)]
        CameraModel,

        [MetadataIdMapping("NMDS.MetaData.CameraManufacturer", ExtractionLevel.Fast)]
        CameraManufacturer,

        [MetadataIdMapping("NMDS.MetaData.ExposureTime", ExtractionLevel.Fast)]
        ExposureTime,

        [MetadataIdMapping("NMDS.MetaData.ExposureBias", ExtractionLevel.Fast)]
        ExposureBias,

        [MetadataIdMapping("NMDS.MetaData.LightSource", ExtractionLevel.Fast)]
        LightSource,

        /// <summary>
        /// FlashUsed and ExifFlashUsed are different keys with different identifiers:
        /// NMDS.MetaData.FlashUsed here and NMDS.MetaData.Exif.FlashUsed further down.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.FlashUsed", ExtractionLevel.Fast)]
        FlashUsed,

        /// <summary>
        /// The Exif keys use identifiers under NMDS.MetaData.Exif but stay in the same numbering
        /// sequence. ExifRatingPercent and ExifFNumber are declared later, apart from this run.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.Exif.ThumbnailFile", ExtractionLevel.Fast)]
        ExifThumbnailFile,

        [MetadataIdMapping("NMDS.MetaData.Exif.ImageTitle", ExtractionLevel.Fast)]
        ExifImageTitle,

        [MetadataIdMapping("NMDS.MetaData.Exif.ImageDescription", ExtractionLevel.Fast)]
        ExifImageDescription,

        [MetadataIdMapping("NMDS.MetaData.Exif.Artist", ExtractionLevel.Fast)]
        ExifArtist,

        [MetadataIdMapping("NMDS.MetaData.Exif.DateTime", ExtractionLevel.Fast)]
        ExifDateTime,

        [MetadataIdMapping("NMDS.MetaData.Exif.DateTimeOriginal", ExtractionLevel.Fast)]
        ExifDateTimeOriginal,

        [MetadataIdMapping("NMDS.MetaData.Exif.ExposureProgram", ExtractionLevel.Fast)]
        ExifExposureProgram,

        [MetadataIdMapping("NMDS.MetaData.Exif.ColorSpace", ExtractionLevel.Fast)]
        ExifColorSpace,

        [MetadataIdMapping("NMDS.MetaData.Exif.ImageWidth", ExtractionLevel.Fast)]
        ExifImageWidth,

        [MetadataIdMapping("NMDS.MetaData.Exif.ImageHeight", ExtractionLevel.Fast)]
        ExifImageHeight,

        [MetadataIdMapping("NMDS.MetaData.Exif.FlashUsed", ExtractionLevel.Fast)]
        ExifFlashUsed,

        [MetadataIdMapping("NMDS.MetaData.Exif.WhiteBalance", ExtractionLevel.Fast)]
        ExifWhiteBalance,

        /// <summary>
        /// Latitude and longitude each come as a value key plus a separate Ref key, as Exif stores
        /// them, giving four keys in all.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.Exif.GPSLatitudeRef", ExtractionLevel.Fast)]
        ExifGPSLatitudeRef,

        [MetadataIdMapping("NMDS.MetaData.Exif.GPSLatitude", ExtractionLevel.Fast)]
        ExifGPSLatitude,

        [MetadataIdMapping("NMDS.MetaData.Exif.GPSLongitudeRef", ExtractionLevel.Fast)]
        ExifGPSLongitudeRef,

        [MetadataIdMapping("NMDS.MetaData.Exif.GPSLongitude", ExtractionLevel.Fast)]
        ExifGPSLongitude,

        [MetadataIdMapping("NMDS.MetaData.DirEntryAttributes", ExtractionLevel.Fast)]
        DirEntryAttributes,

        [MetadataIdMapping("NMDS.MetaData.FileSizeInBytes", ExtractionLevel.Fast)]
        FileSizeInBytes,

        [MetadataIdMapping("NMDS.MetaData.CodecVersionInfo", ExtractionLevel.Fast)]
        CodecVersionInfo,

        /// <summary>
        /// CoverArtOtherId0 (162) is declared far from the other CoverArtOther keys, and its
        /// identifier ends in ID.0 while the member ends in Id0.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.CoverArtOtherID.0", ExtractionLevel.Fast)]
        CoverArtOtherId0,

        [MetadataIdMapping("NMDS.MetaData.CommentLanguage", ExtractionLevel.Fast)]
        CommentLanguage,

        /// <summary>
        /// UserDataFirstIndexedTime (164) starts the span up to MediaType (180) that
        /// GetMetadataForOfflineFile gives as its result range. That span exists only through
        /// declaration order. It also contains keys outside NMDS.UserData, such as WMCollectionID,
        /// FourCC, FormatTag, the Exact rate keys and ExifFNumber. Moving a key into or out of this
        /// stretch changes what the range covers.
        /// </summary>
        [MetadataIdMapping("NMDS.UserData.FirstIndexedTime", ExtractionLevel.Fast)]
        UserDataFirstIndexedTime,

        [MetadataIdMapping("NMDS.UserData.LastIndexedTime", ExtractionLevel.Fast)]
        UserDataLastIndexedTime,

        [MetadataIdMapping("NMDS.UserData.AccessTime", ExtractionLevel.Fast)]
        UserDataAccessTime,

        [MetadataIdMapping("NMDS.UserData.Rating", ExtractionLevel.Fast)]
        UserDataRating,

        [MetadataIdMapping("NMDS.UserData.HeadwordList", ExtractionLevel.Fast)]
        UserDataHeadwordList,

        [MetadataIdMapping("NMDS.UserData.TimesPlayedBack", ExtractionLevel.Fast)]
        UserDataTimesPlayedBack,

        /// <summary>
        /// WMCollectionID sits inside the run of UserData keys, but its identifier is under
        /// NMDS.MetaData.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.WMCollectionID", ExtractionLevel.Fast)]
        WMCollectionID,

        [MetadataIdMapping("NMDS.MetaData.Exif.RatingPercent", ExtractionLevel.Fast)]
        ExifRatingPercent,

        /// <summary>
        /// UserDataAlbumList returns to NMDS.UserData, after ExifRatingPercent has broken the run.
        /// </summary>
        [MetadataIdMapping("NMDS.UserData.AlbumList", ExtractionLevel.Fast)]
        UserDataAlbumList,

        [MetadataIdMapping("NMDS.MetaData.FourCC", ExtractionLevel.Fast)]
        FourCC,

        [MetadataIdMapping("NMDS.MetaData.FormatTag", ExtractionLevel.Fast)]
        FormatTag,

        /// <summary>
        /// These are the Thorough halves of the rate pairs. Each uses the same identifier as
        /// Bitrate, MinBitrate, MaxBitrate or FrameRate and is told apart from it only by
        /// ExtractionLevel.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.BitRate", ExtractionLevel.Thorough)]
        BitrateExact,

        [MetadataIdMapping("NMDS.MetaData.MinBitRate", ExtractionLevel.Thorough)]
        MinBitrateExact,

        [MetadataIdMapping("NMDS.MetaData.MaxBitRate", ExtractionLevel.Thorough)]
        MaxBitrateExact,

        [MetadataIdMapping("NMDS.MetaData.FrameRate", ExtractionLevel.Thorough)]
        FrameRateExact,

        [MetadataIdMapping("NMDS.MetaData.Exif.FNumber", ExtractionLevel.Fast)]
        ExifFNumber,

        /// <summary>
        /// MediaType (180) closes the span that starts at UserDataFirstIndexedTime. Keys declared
        /// after it, starting with MP4CreationTime at 181, fall outside that span.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.MediaType", ExtractionLevel.Fast)]
        MediaType,

        [MetadataIdMapping("NMDS.MetaData.MP4CreationTime", ExtractionLevel.Fast)]
        MP4CreationTime,

        [MetadataIdMapping("NMDS.MetaData.FileType", ExtractionLevel.Fast)]
        FileType,

        [MetadataIdMapping("NMDS.MetaData.ObjectSourceName", ExtractionLevel.Fast)]
        ObjectSourceName,

        /// <summary>
        /// UserFolderType maps to an NMDS.UserData identifier even though its member name lacks the
        /// UserData prefix, and it lies outside the 164 to 180 span.
        /// </summary>
        [MetadataIdMapping("NMDS.UserData.UserFolderType", ExtractionLevel.Fast)]
        UserFolderType,

        [MetadataIdMapping("NMDS.MetaData.ItemUri", ExtractionLevel.Fast)]
        ItemUri,

        [MetadataIdMapping("NMDS.MetaData.OriginalAudioTracks", ExtractionLevel.Fast)]
        OriginalAudioTracks,

        [MetadataIdMapping("NMDS.MetaData.OriginalSubTitleTracks", ExtractionLevel.Fast)]
        OriginalSubTitleTracks,

        [MetadataIdMapping("NMDS.MetaData.Subtitles", ExtractionLevel.Fast)]
        Subtitles,

        /// <summary>
        /// This is the first of four track index and language keys. The base key has no 1 suffix,
        /// so the second key is the one ending in 2.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.SubtitlesTrackIndexAndLanguage", ExtractionLevel.Fast)]
        SubtitlesTrackIndexAndLanguage,

        [MetadataIdMapping("NMDS.MetaData.SubtitlesTrackIndexAndLanguage2", ExtractionLevel.Fast)]
        SubtitlesTrackIndexAndLanguage2,

        [MetadataIdMapping("NMDS.MetaData.SubtitlesTrackIndexAndLanguage3", ExtractionLevel.Fast)]
        SubtitlesTrackIndexAndLanguage3,

        [MetadataIdMapping("NMDS.MetaData.SubtitlesTrackIndexAndLanguage4", ExtractionLevel.Fast)]
        SubtitlesTrackIndexAndLanguage4,

        /// <summary>
        /// Protocol is last at 193, and the trailing comma lets a new key be added on the next
        /// line. Such a key would get 194 and leave every existing number untouched.
        /// </summary>
        [MetadataIdMapping("NMDS.MetaData.Protocol", ExtractionLevel.Fast)]
        Protocol,
    }
}
