/*
 * Describes a storage volume by label and named string properties, serializes to a string, and
 * rates another descriptor with a MatchingScore.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("DE61E5CF-5637-4bd1-B36B-8D057ADB979D")]
    public interface IVolumeDescriptor
    {
        string VolumeLabel { get; }
        string Serialize();
        MatchingScore CompareTo(IVolumeDescriptor other);
        string GetPropertyValue(String name);
    }
}
