/*
 * Declares two attributes. The first has no members and may appear at most once on any target. The
 * second may be repeated and stores a parameter name together with a .NET type.
 */
using System;
using System.Linq;

namespace Ellemex.Framework.SmmContracts.Com
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class SmmEquivalentComInterfaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SmmEquivalentNetParameterAttribute : Attribute
    {
        /// <summary>
        /// Both arguments are stored exactly as passed, so a null name or type is kept.
        /// </summary>
        public SmmEquivalentNetParameterAttribute(string parameterName, Type typeUsedInNet)
        {
            this.ParameterName = parameterName;
            this.TypeUsedInNet = typeUsedInNet;
        }

        public string ParameterName { get; private set; }
        public Type TypeUsedInNet { get; private set; }
    }
}
