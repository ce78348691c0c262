// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportItemInfoInspectorAttribute: exports a class as an ItemInfoInspector (a field of the
// host's info panel); its field name and media kind are not kept, as no code reads them.

using System;
using System.ComponentModel.Composition;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportItemInfoInspectorAttribute : ExportAttribute
    {
        public ExportItemInfoInspectorAttribute(string name, MediaKind mediaKind)
            : base(typeof(ItemInfoInspector))
        {
        }
    }
}
