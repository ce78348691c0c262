/*
 * A COM-visible three-level enum whose numbers are given explicitly (0 to 2), so COM clients see
 * fixed values.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("B391C5E9-A74B-454B-A49E-EE69F5A9E3B8")]
    public enum ExtractionLevel
    {
        Fast = 0,
        Normal = 1,
        Thorough = 2
    }
}
