/*
 * Tags any program element with one image address, parsed into a Uri at construction, so a string
 * that cannot be parsed throws when the attribute is instantiated.
 */
#region using

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace EvdaZa
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    [SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments", Justification = "Value provides it!")]
    public sealed class ImageUriAttribute : Attribute
    {
        public ImageUriAttribute(string value)
        {
            Value = new Uri(value);
        }

        public Uri Value { get; private set; }
    }
}
