// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportPluginAttribute: marks a plug-in's EntryPoint as a MEF export of EntryPointBase, with the
// version number it was built for as export metadata ("EuVersion"), so that the host finds it.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.Helper;

namespace Elnolin.Sdk.Attributes
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportPluginAttribute : ExportAttribute
    {
        public ExportPluginAttribute(double EuVersion)
            : base(typeof(EntryPointBase))
        {
            this.EuVersion = EuVersion;
        }

        public double EuVersion { get; private set; }
    }
}
