/*
 * Defines string constants shared by senders and observers of notifications: keys for entries in a
 * notification's data, and the notification names themselves. Both sides must use these same
 * constants, because any string that differs, even by case, will not match.
 */
namespace MITETOR.MetaDataWPF.Data
{
	public static class NotificationDataKeys
	{
		public const string TrackDataIDKey = "TrackDataID";
		public const string TrackDataPropertyNameKey = "TrackDataPropertyName";
		public const string IsNewValueKey = "IsNewValue";
		public const string TrackPropertiesChangeType = "TrackPropertiesChangeType";
	}

	public static class Notifications
	{
		/// <summary>
		/// Each notification name starts with the MITETOR.MetaDataWPF. prefix, which keeps these
		/// names apart from notifications that use other text.
		/// </summary>
		public const string TrackDataDidUpdateProperties = "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties";
		public const string TrackDataWillBeShown = "MITETOR.MetaDataWPF.TrackDataWillBeShown";
		public const string TrackDataHaveChanged = "MITETOR.MetaDataWPF.TrackDataHaveChanged";
		public const string OriginalTrackDataWasShown = "MITETOR.MetaDataWPF.OriginalTrackDataWasShown";
	}
}
