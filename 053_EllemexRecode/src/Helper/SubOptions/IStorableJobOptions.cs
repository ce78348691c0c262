/*
 * Job options kept as three strings: last device name, last profile GUID and default device GUID.
 */
using System;

namespace Ellemex.Recode.Helper.SubOptions
{
    public interface IStorableJobOptions
    {
        String LastSelectedDeviceName { get; set; }
        String LastSelectedProfileGUID { get; set; }
        String DefaultDeviceGUID { get; set; }
    }
}
