// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LocalizableDescriptionAttribute: the description of an enum value given as a string id; the text
// is loaded through StringLoader when read.

using System;
using System.ComponentModel;
using Elnolin.Sdk.Resources;

namespace Elnolin.Sdk.Helper
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string stringId)
            : base(stringId)
        {
        }

        public override string Description
        {
            get { return StringLoader.LoadString(DescriptionValue); }
        }
    }
}
