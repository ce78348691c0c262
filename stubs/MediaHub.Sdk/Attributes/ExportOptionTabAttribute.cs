// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportOptionTabAttribute: exports a page of the options dialog (an OptionTab), with its place
// among the pages as export metadata ("Order"); OptionDialog shows them in that order.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportOptionTabAttribute : ExportAttribute
    {
        public ExportOptionTabAttribute(int order)
            : base(typeof(OptionTab))
        {
            this.Order = order;
        }

        public int Order { get; private set; }
    }
}
