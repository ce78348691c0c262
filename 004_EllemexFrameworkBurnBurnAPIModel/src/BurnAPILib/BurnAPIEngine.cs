namespace BurnAPILib
{
    using System;
    using System.Runtime.InteropServices;

    // Stand-in for the native BurnAPI engine's COM interop (typelib 415E2259-CA16-4549-BBCA-01A304DF7FC4):
    // the interfaces and coclasses that this part calls beside BurnAPILib.cs. The engine itself is not
    // shipped: its coclasses are not registered, so creating one fails as COM does for an unregistered
    // class (COMException REGDB_E_CLASSNOTREG), and the model then finds no engine and no drives.
    // The first commit names only the AudioCompilation and CopyCompilation class IDs; the other GUIDs
    // here are not the engine's own.

    /// <summary>
    /// Members every engine compilation has. Method order defines the vtable layout.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("CE44D6C3-38A7-4678-9444-FB5EE58A67C8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICompilation
    {
        void GetDiscLayout(out int NumSessions, out int NumTracks);
        /// <summary>
        /// The size of the content in sectors.
        /// </summary>
        int GetSize();
        void GetTrackLayout([In] int TrackIndex, out int SessionIndex, out int TrackStartAddress, out int ReadableTrackLength, out int OverallTrackLength, out BurnAPITrackType TrackType);
        IBurnProgress Burn([In] IOpticalDevice Recorder, [In] bool Simulate, [In] bool Verify, [In] bool Finalize);
        IBurnProgress BurnToImage([In, MarshalAs(UnmanagedType.BStr)] string ImageFileName, [In] bool Finalize);
    }

    [ComImport, TypeIdentifier, Guid("601E9392-CC0C-4950-8DA5-E173DA14CDEC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDataCompilation
    {
        INode RootNode { get; }
        IFSSettings FSSettings { get; }
    }

    [ComImport, TypeIdentifier, Guid("DD8DAA3E-D5AA-498A-BF01-9E458E678ED2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFSSettings
    {
        string VolumeName { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    /// <summary>
    /// A file or folder in a data compilation. Children are reached through FirstChild and then Next.
    /// The fill mode is the numeric value of the view model's DirectoryFillMode.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("83A6707A-3654-4FF7-8003-44D4F617C6AC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INode
    {
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        ulong Size { get; }
        bool IsFolder { get; }
        string SourcePath { [return: MarshalAs(UnmanagedType.BStr)] get; }
        INode FirstChild { get; }
        INode Next { get; }
        INode AddFolder([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int FillMode);
        INode AddFile([In, MarshalAs(UnmanagedType.BStr)] string SourcePath, [In] int FillMode);
        void Remove();
    }

    [ComImport, TypeIdentifier, Guid("334D443D-6B30-42BC-8840-32A71410AE95"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IImageCompilation
    {
        void SetImageFilename([In, MarshalAs(UnmanagedType.BStr)] string ImageFileName);
        void GetCDTextDiscInformation([MarshalAs(UnmanagedType.BStr)] out string Artist, [MarshalAs(UnmanagedType.BStr)] out string Title);
        void GetCDTextTrackInformation([In] uint TrackIndex, [MarshalAs(UnmanagedType.BStr)] out string Artist, [MarshalAs(UnmanagedType.BStr)] out string Title);
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        BurnAPIMediaType[] GetMediaType();
    }

    [ComImport, TypeIdentifier, Guid("3925F4C3-5859-4253-9F65-C48485555EC5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICopyCompilation
    {
        void SetSourceDrive([In] IOpticalDevice SourceDrive);
    }

    /// <summary>
    /// Progress of an erase; like IBurnProgress, the final error is meaningful once the thread ended.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("DB79E5F3-FF2B-4B1A-8483-4DB28701B98C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISimpleProgress
    {
        bool CanAbort();
        void Abort();
        /// <summary>
        /// The progress from 0 to 100.
        /// </summary>
        double GetProgress();
        bool WaitForThreadEnd([In] uint TimeoutVal);
        BurnAPILib_BurnError GetFinalError();
    }

    [ComImport, TypeIdentifier, Guid("4BFD0AEC-AFD3-4EC8-A8E3-4053E2F1B88A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOpticalDevice
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVendorName();
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetProductName();
        /// <summary>
        /// The volume path of the drive, e.g. "E:\".
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDevicePath();
        BurnAPIDriveStatus GetDriveStatus();
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        BurnAPIMediaType[] GetWriteSupport();
        BurnAPIMediaType GetMediaType();
        BurnAPIDiscStatus GetDiscStatus();
        BurnAPISessionStatus GetSessionStatus();
        BurnAPICopyProtectionStatus GetCopyProtectionStatus();
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVolumeLabel();
        /// <summary>
        /// Capacities in sectors.
        /// </summary>
        void GetCapacity(out int Total, out int Used, out int Free);
        void GetDiscLayout(out int NumSessions, out int NumTracks);
        void GetTrackLayout([In] int TrackIndex, out int SessionIndex, out int TrackStartAddress, out int ReadableTrackLength, out int OverallTrackLength, out BurnAPITrackType TrackType);
        void LockTray([In] bool Lock);
        void Eject();
        uint GetEstimatedEraseTime([In] bool FullErase);
        ISimpleProgress Erase([In] bool FullErase);
    }

    /// <summary>
    /// The engine's entry point: the drives it can use.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("E6D19623-DD13-45A4-9757-064908C233D2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBurnAPI
    {
        int GetDeviceCount();
        IOpticalDevice GetDevice([In] int Index);
    }

    // Coclasses: each interface below carries its default interface's IID and names the class to create.

    [ComImport, Guid("E6D19623-DD13-45A4-9757-064908C233D2"), CoClass(typeof(BurnAPIClass))]
    public interface BurnAPI : IBurnAPI { }

    [ComImport, Guid("04F67032-F4EC-4F4E-888C-EF48B4DB2B1B"), ClassInterface(ClassInterfaceType.None)]
    public class BurnAPIClass { }

    [ComImport, Guid("601E9392-CC0C-4950-8DA5-E173DA14CDEC"), CoClass(typeof(DataCompilationClass))]
    public interface DataCompilation : IDataCompilation { }

    [ComImport, Guid("907CA5BE-B60E-452D-955F-3E8DB5F0239A"), ClassInterface(ClassInterfaceType.None)]
    public class DataCompilationClass { }

    [ComImport, Guid("334D443D-6B30-42BC-8840-32A71410AE95"), CoClass(typeof(ImageCompilationClass))]
    public interface ImageCompilation : IImageCompilation { }

    [ComImport, Guid("EC94129E-AEAF-4B8B-BEAA-69683EE39BB5"), ClassInterface(ClassInterfaceType.None)]
    public class ImageCompilationClass { }

    [ComImport, Guid("3925F4C3-5859-4253-9F65-C48485555EC5"), CoClass(typeof(CopyCompilationClass))]
    public interface CopyCompilation : ICopyCompilation { }

    [ComImport, Guid("DA006C78-632E-46C8-85A5-96A5FD34DF5B"), ClassInterface(ClassInterfaceType.None)]
    public class CopyCompilationClass { }

    [ComImport, Guid("CE44D6C3-38A7-4678-9444-FB5EE58A67C8"), CoClass(typeof(AudioCompilationClass))]
    public interface AudioCompilation : ICompilation { }

    [ComImport, Guid("7958A33E-1EE9-4D1D-9AAE-0EF51D9954D8"), ClassInterface(ClassInterfaceType.None)]
    public class AudioCompilationClass { }
}
