/*
 * Lifecycle states of a transfer. Each state carries a LocalizableDescription string id.
 */
namespace MITETOR.WebCommunity.Core.Model.Data
{
  using MITETOR.StringResources;

  public enum TransferState
  {
    /// <summary>
    /// Unknown is zero, the default. The other states are numbered by position, so reordering them
    /// changes their values.
    /// </summary>
    [LocalizableDescription(StringId.IDS_TRANFERSTATE_UNKNOWN)]
    Unknown = 0,

    [LocalizableDescription(StringId.IDS_TRANFERSTATE_NOTSTARTED)]
    NotStarted,

    [LocalizableDescription(StringId.IDS_TRANFERSTATE_PREPARING)]
    Preparing,

    [LocalizableDescription(StringId.IDS_TRANFERSTATE_ACTIVE)]
    Active,

    [LocalizableDescription(StringId.IDS_TRANFERSTATE_PAUSED)]
    Paused,

    [LocalizableDescription(StringId.IDS_TRANFERSTATE_CANCELLED)]
    Cancelled,

    [LocalizableDescription(StringId.IDS_TRANFERSTATE_SUCCESSFUL)]
    Successful,

    [LocalizableDescription(StringId.IDS_TRANFERSTATE_FAILED)]
    Failed
  }
}
