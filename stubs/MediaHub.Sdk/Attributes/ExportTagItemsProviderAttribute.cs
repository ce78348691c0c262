// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportTagItemsProviderAttribute: exports a class as an IItemsProvider of tag items (ITagItem)
// under the contract name "TagItemsProvider"; the host's tag filter lists their items.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.Interfaces;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportTagItemsProviderAttribute : ExportAttribute
    {
        public ExportTagItemsProviderAttribute()
            : base("TagItemsProvider", typeof(IItemsProvider))
        {
        }
    }
}
