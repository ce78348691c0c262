/*
 * Gives the engine's COM objects managed names that can be created with new and used as parameter
 * types, pairing each default interface with its event view where the object raises events. A cast
 * to one of these types asks the object for the Guid written here, so the cast succeeds only when
 * the object answers that IID; for every pair whose default interface is shown, it is the IID of
 * the first base. The event bases route += and -= through the matching provider named in
 * EventInterfaces.cs. IHistoryList.Delete and its siblings take ZenraRio and JobData, so engine
 * and job objects are passed in this form.
 */
using System.Runtime.InteropServices;

namespace RenviDor
{
    /// <summary>
    /// Coclass interfaces: each names an engine object by its default interface (whose IID it
    /// carries) and, where the object raises events, its default event interface. They add no
    /// members; CoClass lets new create the matching XClass.
    /// </summary>
    [ComImport, Guid("1EF52FDB-1959-481A-A417-B238E49F332B"), CoClass(typeof(ZenraRioClass))]
    public interface ZenraRio : IZenraRio, _IZenraRioEvents_Event
    {
    }

    /// <summary>
    /// JobData's event base is _INBJobEvents_Event, not a name built from JobData, so job events
    /// come from the _INBJobEvents source interface.
    /// </summary>
    [ComImport, Guid("18F3A895-4CE4-4F67-977A-A9869B104484"), CoClass(typeof(JobDataClass))]
    public interface JobData : IJobData, _INBJobEvents_Event
    {
    }

    /// <summary>
    /// Types with no event base, like this one, expose only the methods of their default interface.
    /// </summary>
    [ComImport, Guid("AE3EF0E9-8C71-4220-8647-7346397D344E"), CoClass(typeof(DriveBackupItemClass))]
    public interface DriveBackupItem : IDriveBackupItem
    {
    }

    [ComImport, Guid("8BA9D051-172D-42EF-9CD3-D77D921B5AF8"), CoClass(typeof(FileBackupItemClass))]
    public interface FileBackupItem : IFileBackupItem
    {
    }

    [ComImport, Guid("A288AAA4-D96E-44F0-81E7-2071198B43D4"), CoClass(typeof(BackupFiltersClass))]
    public interface BackupFilters : IBackupFilters
    {
    }

    [ComImport, Guid("EF250BB4-B332-42C1-B29A-491107325DDE"), CoClass(typeof(HistoryListClass))]
    public interface HistoryList : IHistoryList, _IHistoryListEvents_Event
    {
    }

    [ComImport, Guid("6FE2DE54-F921-48D8-ABD8-7EF15CC25C84"), CoClass(typeof(InstanceManagerClass))]
    public interface InstanceManager : IInstanceManager, _IInstanceManagerEvents_Event
    {
    }

    /// <summary>
    /// NBCollection is the object behind the count, index, add and remove surface of INBCollection;
    /// the GetCollection methods return bare COM objects, and a cast to this type or INBCollection
    /// queries for this IID.
    /// </summary>
    [ComImport, Guid("A39D03B7-92A0-470F-A050-532D736C46DD"), CoClass(typeof(NBCollectionClass))]
    public interface NBCollection : INBCollection
    {
    }

    [ComImport, Guid("88C7CA37-BCA5-4AA4-BAD6-F4D31439B2C6"), CoClass(typeof(NBImageFileClass))]
    public interface NBImageFile : INBImageFile
    {
    }

    [ComImport, Guid("B5F911B4-C10B-4A25-ADA6-62FED62320DA"), CoClass(typeof(NBKeyValueItemClass))]
    public interface NBKeyValueItem : INBKeyValueItem
    {
    }

    [ComImport, Guid("53F80A05-0B2A-4633-A223-0F88D1C84193"), CoClass(typeof(NBProfileClass))]
    public interface NBProfile : INBProfile
    {
    }

    [ComImport, Guid("C3FE9F3A-E360-4070-B588-C21FC21C4A73"), CoClass(typeof(NBReasonClass))]
    public interface NBReason : INBReason
    {
    }

    [ComImport, Guid("E2AFBEB4-805D-4C5F-8E6C-EF3F6948CE77"), CoClass(typeof(NBRemoteHostClass))]
    public interface NBRemoteHost : INBRemoteHost, _INBRemoteHostEvents_Event
    {
    }

    [ComImport, Guid("BF667D81-3B9E-425C-9E6F-2DB0265387AF"), CoClass(typeof(NTFSChangeJournalClass))]
    public interface NTFSChangeJournal : INTFSChangeJournal
    {
    }

    [ComImport, Guid("CA19EE76-97A2-4AB8-AD8B-105A575DC529"), CoClass(typeof(OnlineServiceClass))]
    public interface OnlineService : IOnlineService
    {
    }

    [ComImport, Guid("CEB90F8A-0E8A-4ADD-A5B9-B48AAD06D205"), CoClass(typeof(OnlineServiceDataClass))]
    public interface OnlineServiceData : IOnlineServiceData
    {
    }

    [ComImport, Guid("191DE627-3051-4F61-8F72-F4BE82A69F09"), CoClass(typeof(PartitionManagerClass))]
    public interface PartitionManager : IPartitionManager
    {
    }

    [ComImport, Guid("D91E1B11-8DB7-49A8-BC24-3ABF0E332E29"), CoClass(typeof(PreferencesClass))]
    public interface Preferences : IPreferences
    {
    }

    [ComImport, Guid("8EE44C8E-A0D6-4080-9D51-808DE536F290"), CoClass(typeof(SCSIDeviceInfoClass))]
    public interface SCSIDeviceInfo : ISCSIDeviceInfo
    {
    }

    [ComImport, Guid("D3E0EC85-19E3-471B-B479-74F19AEB930C"), CoClass(typeof(SCSIDeviceSpeedClass))]
    public interface SCSIDeviceSpeed : ISCSIDeviceSpeed
    {
    }

    [ComImport, Guid("A2A16A7C-295E-4593-92AB-386972E3F6B7"), CoClass(typeof(ScriptInfoClass))]
    public interface ScriptInfo : IScriptInfo
    {
    }

    /// <summary>
    /// UPnPDevice has no event base, so it offers only the three getters of IUPnPDevice.
    /// </summary>
    [ComImport, Guid("5098E069-4FA5-4B7C-B01E-5F4A8A1209A6"), CoClass(typeof(UPnPDeviceClass))]
    public interface UPnPDevice : IUPnPDevice
    {
    }
}
