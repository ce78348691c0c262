/*
 * Carries one stored history row: its row id, the old and new object ids as strings, and the time
 * of the change. Until filled, the fields hold -1, empty strings and DateTime.MinValue.
 */
using System;

namespace Ellemex.Framework.ObjectIdPathMapper
{
    internal class HistoryItem
    {
        public HistoryItem()
        {
            Id = -1;
            OldOID = string.Empty;
            NewOID = string.Empty;
            Timestamp = DateTime.MinValue;
        }

        public long Id { get; set; }

        public string OldOID { get; set; }

        public string NewOID { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
