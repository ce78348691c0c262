/*
 * On/off flags for warning prompts; every field starts false, the bool default.
 */
namespace Ellemex.Recode.Helper.SubOptions
{
   public class WarningMessages
   {
      public bool QuietDeleteJob;
      public bool QuietPauseJob;
      public bool QuietApplyProfileChange;
      public bool QuietDiscardJob;
      public bool QuietClearJobList;
      public bool CancelWhenSourceNotFound;
      public bool QuietRemoveExtraStreams;
   }
}
