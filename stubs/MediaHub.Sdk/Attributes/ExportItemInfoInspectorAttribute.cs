// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportItemInfoInspectorAttribute: exports a class as an ItemInfoInspector (a field of the
// host's info panel), with its field name and the media kind it inspects as export metadata
// ("Name", "MediaKind").

using System;
using System.ComponentModel.Composition;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportItemInfoInspectorAttribute : ExportAttribute
    {
        public ExportItemInfoInspectorAttribute(string name, MediaKind mediaKind)
            : base(typeof(ItemInfoInspector))
        {
            this.Name = name;
            this.MediaKind = mediaKind;
        }

        public string Name { get; private set; }

        public MediaKind MediaKind { get; private set; }
    }
}
