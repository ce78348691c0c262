/*
 * Declares four enumerations and two interfaces, none with behavior of its own;
 * IDeviceBrowsingViewModel exposes an IDeviceItemViewModel, which in turn exposes a DeviceItem and
 * a string identifier.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// With no explicit values, Default is 0 and is what an unassigned field of this type holds.
    /// </summary>
    public enum ConnectivityType
    {
        Default,
        ActiveSync,
        Android,
        Blackberry,
        Camera,
        MP3OrWalkman,
        PlaystationPortable
    }

    public enum DBUpdateEventType
    {
        UpdateStart,
        UpdateCancel,
        UpdateFail,
        UpdateFinish
    }

    /// <summary>
    /// Members are numbered implicitly, so Unknown is 0 and UPnP is 18; inserting a member earlier
    /// shifts every later value.
    /// </summary>
    public enum DeviceType
    {
        Unknown,
        ITunes,
        Rim,
        Nokia,
        SEPhone,
        PSP,
        PortableMediaPlayer,
        Pda,
        MassStorage,
        DigitalCamera,
        Camcorder,
        CD,
        IPhone,
        IPod,
        WifiDevice,
        DataDisc,
        CloudStorage,
        PCStorage,
        /// <summary>
        /// These attributes only silence code-analysis casing and spelling rules for the Pn segment
        /// of UPnP and have no runtime effect.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pn")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pn")]
        UPnP
    }

    public interface IDeviceBrowsingViewModel
    {
        event EventHandler CurrentDeviceItemChanged;

        IDeviceItemViewModel CurrentDeviceItemViewModel { get; }
    }

    public interface IDeviceItemViewModel
    {
        string DeviceId { get; }

        DeviceItem Device { get; }
    }

    /// <summary>
    /// Unspecified is 0 and UnknownError is 8, so the default value differs from UnknownError.
    /// </summary>
    public enum MediaTransferErrorCode
    {
        Unspecified,
        CopyCanceled,
        ArgumentInvalid,
        FileNotFound,
        IOFailed,
        TranscoderFailed,
        AccessDenied,
        OperationNotSupport,
        UnknownError
    }
}
