// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ItemInfoInspector: one field of the host's info panel (exported with
// ExportItemInfoInspectorAttribute). The panel asks it to inspect the selected items (Inspect) or
// files (Inspect2) and shows ItemsInfo (name, value) when it answers true; InspectItem gives the
// values per item. ItemInfoChanged tells the panel that the values of some files changed.

using System;
using System.Collections;
using System.Collections.Generic;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class ItemInfoInspector
    {
        private readonly List<KeyValuePair<string, string>> itemsInfo = new List<KeyValuePair<string, string>>();

        public event EventHandler<ItemInfoChangedExEventArgs> ItemInfoChanged;

        public IList<KeyValuePair<string, string>> ItemsInfo
        {
            get { return itemsInfo; }
        }

        /// <summary>
        /// Shown even where the panel shows only the specified inspectors.
        /// </summary>
        public virtual bool IsSpecifiedInspector
        {
            get { return false; }
        }

        /// <summary>
        /// Left out by the panel for now.
        /// </summary>
        public virtual bool IsIgnoredInspector
        {
            get { return false; }
        }

        public abstract bool Inspect(IEnumerable items);

        public virtual bool Inspect2(IEnumerable<long> fileKeys)
        {
            return false;
        }

        public virtual bool InspectItem(IEnumerable items, Action<object, IList<string>> func)
        {
            return false;
        }

        public virtual void Reset()
        {
            itemsInfo.Clear();
        }

        protected void ReportItemInfoChanged(ItemInfoChangedExEventArgs e)
        {
            var handler = ItemInfoChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
