using System;
using System.Collections.Generic;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// In-process data class to collect all the information about the thumbnail extraction process.
    /// Only interesting for debugging purpose at the moment but could be written into GMDS.
    /// </summary>
    [Serializable]
    internal class ExtractionResultData
    {
        /// <summary>
        /// A new result starts as Ok, while the extraction path sets Poisoned before any work so
        /// that an exception cannot report success.
        /// </summary>
        public ExtractionResultData()
        {
            ExtractionResult = ExtractionResult.Ok;
        }

        public ExtractionResult ExtractionResult { get; set; }

        /// <summary>
        /// The list is created on first use, so WhereStored stays null until something is added or
        /// set.
        /// </summary>
        public void Add(StorageSlot t)
        {
            if (WhereStored == null) WhereStored = new List<StorageSlot>();
            WhereStored.Add(t);
        }

        /// <summary>
        /// The list given here is stored without copying, so it replaces any earlier entries.
        /// </summary>
        public void Set(List<StorageSlot> ws)
        {
            WhereStored = ws;
        }

        public List<StorageSlot> WhereStored { get; private set; }
    }
}
