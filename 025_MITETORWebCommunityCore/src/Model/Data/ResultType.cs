/*
 * Outcomes of a media item transfer. Most members carry a LocalizableDescription string id, and
 * the members are grouped as upload results, then download results, then others.
 */
namespace MITETOR.WebCommunity.Core.Model.Data
{
  using MITETOR.StringResources;

  public enum ResultType
  {
    /// <summary>
    /// Every member after Unknown takes its value by position, so inserting or reordering members
    /// changes the numbers of those that follow.
    /// </summary>
    [LocalizableDescription(StringId.IDS_ERROR_UNKNOWN)]
    Unknown = 0,

    //Upload
    [LocalizableDescription(StringId.IDS_ERROR_FILEFORMATNOTSUPPORTED)]
    UnsupportedType,

    [LocalizableDescription(StringId.IDS_ERROR_MAXVIDEOLENGTHEXCEEDED)]
    DurationExceeded,

    [LocalizableDescription(StringId.IDS_ERROR_MAXFILESIZEEXCEEDED)]
    SizeExceeded,

    [LocalizableDescription(StringId.IDS_ERROR_COMMUNITYREPORTERROR)]
    ServerError,

    [LocalizableDescription(StringId.IDS_ERROR_COMMUNITYSERVERNOTRESPONDING)]
    ServerNotResponding,

    [LocalizableDescription(StringId.IDS_ERROR_COMMUNITYNOSPACEAVAILABLE)]
    NotEnoughSpace,

    [LocalizableDescription(StringId.IDS_ERROR_DUPLICATEFILE)]
    Duplicate,

    /// <summary>
    /// Uploaded, Downloaded and NotStarted have no LocalizableDescription attribute.
    /// </summary>
    Uploaded,

    //Download
    Downloaded,

    NotStarted,

    [LocalizableDescription(StringId.IDS_ERROR_CANCELLED)]
    Cancelled,

    /// <summary>
    /// FileNotFound and TranscodingFailed use the same string id as ServerNotResponding.
    /// </summary>
    [LocalizableDescription(StringId.IDS_ERROR_COMMUNITYSERVERNOTRESPONDING)]
    FileNotFound,

    [LocalizableDescription(StringId.IDS_ERROR_COMMUNITYSERVERNOTRESPONDING)]
    TranscodingFailed,
  }
}
