/*
 * Declares a marker attribute with no members, allowed at most once on any target.
 */
using System;
using System.Linq;

namespace Ellemex.Framework.SmmContracts.Com
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class SmmNoDotNetMethodAttribute : Attribute
    {
    }
}
