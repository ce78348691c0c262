using System;

namespace Ellemex.Framework.Toolkit.TreeProvider
{
    /// <summary>
    /// Flags of a tree node; the filters combine and test them bitwise.
    /// </summary>
    [Flags]
    public enum NodeAttributes
    {
    }
}
