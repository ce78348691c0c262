/*
 * Tracks free regions of the thumbnail file, each described by a ThumbnailEntry with a start
 * position and a size. The same entries are held in a dictionary keyed by start position and in a
 * list sorted largest first, and a position-sorted copy is rebuilt when it is needed. Add, Revive
 * and RemoveAtEnd change the set and mark both orders stale, and the sorted views re-sort only on
 * their next read. Revive hands out space from a free region and splits it when the request is
 * smaller. AddCurrentStorageSlots offers a sample of the regions, largest first, as candidate
 * slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal class DeletedCatalog
    {
        /// <summary>
        /// Keyed by the region's start position, so two free regions at one position cannot both be
        /// held here.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, ThumbnailEntry> deleted;
        private System.Collections.Generic.List<ThumbnailEntry> sortedByLength;
        private System.Collections.Generic.List<ThumbnailEntry> sortedByPosition;
        /// <summary>
        /// The length order starts clean because the list starts empty; the position order starts
        /// stale because sortedByPosition is still null.
        /// </summary>
        private bool byLengthDirty = false;
        private bool byPositionDirty = true;

        // === the interface 
        public DeletedCatalog()
        {
            deleted = new Dictionary<long, ThumbnailEntry>();
            sortedByLength = new List<ThumbnailEntry>();
        }

        public void Add(ThumbnailEntry te)
        {
            // The indexer replaces any entry already stored at the same position.
            deleted[te.ThumbnailPosition] = te;
            sortedByLength.Add(te);
            SetDirty();
        }

        private void Remove(ThumbnailEntry te)
        {
            deleted.Remove(te.ThumbnailPosition);
            sortedByLength.Remove(te);
            SetDirty();
        }

        // means: here is a free position -> fill it!
        public ThumbnailEntry Revive(ThumbnailEntry te)
        {
            // Only a free region starting exactly at te's position can be used; otherwise null
            // tells the caller that nothing was taken.
            if (deleted.ContainsKey(te.ThumbnailPosition))
            {
                ThumbnailEntry deletedOne = deleted[te.ThumbnailPosition];

                if (deletedOne.Size == te.Size)  // take it completely
                {
                    Remove(deletedOne);
                }
                else  // new te is smaller --> split deleted one
                {
                    // Split example: a free region at 1000 of size 500 and a te of size 200 give
                    // te the start at 1000, while the remainder moves to 1200 with size 300 and is
                    // re-keyed under 1200 below.
                    ushort newDeletedSize = (ushort)(deletedOne.Size - te.Size);
                    te.ThumbnailPosition = deletedOne.ThumbnailPosition;  // takes the start
                    deletedOne.ThumbnailPosition = te.ThumbnailPosition + te.Size;  // takes the end
                    deletedOne.Size = newDeletedSize;

                    // deletedOne is the same object that is still in sortedByLength, so only its
                    // dictionary key has to change; SetDirty makes the list re-sort by the new
                    // size.
                    deleted.Remove(te.ThumbnailPosition);  // remove old key!
                    deleted[deletedOne.ThumbnailPosition] = deletedOne;
                    SetDirty();
                }
            }
            else
            {
                return null;
            }
            return te;
        }

        /// <summary>
        /// Shrinks the file end over free regions that touch it. Example: with the end at 5000, a
        /// free region at 4800 of size 200 moves the end to 4800, a further region at 4500 of size
        /// 300 moves it to 4500, and a gap stops the loop.
        /// </summary>
        internal void RemoveAtEnd(ref long currentEnd)
        {
            ThumbnailEntry largest = Last;

            // Last is the region with the highest position, not the one with the largest size.
            while (largest != null && ((long)largest.ThumbnailPosition + largest.Size) == currentEnd)
            {
                currentEnd = largest.ThumbnailPosition;
                Remove(largest);
                largest = Last;
            }
        }

        /// <summary>
        /// Throws an SmmException numbered 1 to 4 when the list and dictionary counts differ, when
        /// the first two list items are not in descending size order, when a list item is missing
        /// from the dictionary, or when the smallest region has size zero.
        /// </summary>
        internal void CheckIsValid(string message = "")
        {
            if (message == null)
            {
                message = "";
            }

            if (this.SortedByLength.Count != deleted.Count)
            {
                throw new Ellemex.Framework.SmmBasics.SmmException("DeletedCatalog is not valid: 1, " + message);
            }

            if (this.SortedByLength.Count > 1
                && this.SortedByLength[0].Size < sortedByLength[1].Size)
            {
                throw new Ellemex.Framework.SmmBasics.SmmException("DeletedCatalog is not valid: 2, " + message);
            }

            IEnumerable<ThumbnailEntry> notInDictionary = this.SortedByLength.Except(deleted.Values);
            if (notInDictionary.Any())
            {
                throw new Ellemex.Framework.SmmBasics.SmmException("DeletedCatalog is not valid: 3, " + message);
            }

            if (deleted.Any())
            {
                var lastOne = this.SortedByLength.Last();
                if (lastOne.Size == 0)
                {
                    throw new Framework.SmmBasics.SmmException("DeletedCatalog is not valid: 4, " + message);
                }
            }
        }

        public void AddCurrentStorageSlots(StorageSlots slots)
        {
            if (this.SortedByLength != null && this.SortedByLength.Any())
            {
                // The stride samples about 25 evenly spaced regions from largest to smallest, and
                // is never less than one.
                int step = this.SortedByLength.Count / 25;  // now is 5 (out of 125)
                int max = this.SortedByLength.Count;
                if (step < 1)
                {
                    step = 1;
                }

                for (int i = 0; i < max; i += step)
                {
                    slots.Add(this.SortedByLength[i]);
                    // The first sampled region under 1000 is still added before sampling stops,
                    // since every later region is no larger.
                    if (this.SortedByLength[i].Size < 1000)
                    {
                        break;  // not suitable!
                    }
                    // Stops as soon as the slot set holds more than five members.
                    if (slots.Slots.Count() > 5)
                    {
                        return;  // enough
                    }
                }
            }
        }

        public System.Collections.Generic.IEnumerable<ThumbnailEntry> Items
        {
            get
            {
                // This is a live view of the dictionary values, in no defined order.
                return deleted.Values;
            }
        }

        public System.Collections.Generic.IList<ThumbnailEntry> SortedByLength
        {
            get
            {
                if (byLengthDirty)
                {
                    // The comparison b minus a sorts by descending size, so index 0 is the largest
                    // free region.
                    sortedByLength.Sort((a, b) => b.Size - a.Size);
                    byLengthDirty = false;
                }
                return sortedByLength;
            }
        }

        public System.Collections.Generic.IList<ThumbnailEntry> SortedByPosition
        {
            get
            {
                if (byPositionDirty)
                {
                    // Each time the view is stale, a new list is built from the dictionary and
                    // ordered by ascending position; the comparer compares the positions instead
                    // of subtracting them.
                    sortedByPosition = deleted.Values.ToList();
                    sortedByPosition.Sort((a, b) =>
                        {
                            return a.ThumbnailPosition > b.ThumbnailPosition ? 1 : (b.ThumbnailPosition > a.ThumbnailPosition ? -1 : 0);
                        });
                    byPositionDirty = false;
                }
                return sortedByPosition;
            }
        }

        public ThumbnailEntry Last
        {
            get 
            {
                // Sorts all regions by position on every call, so the cost grows with the number
                // of free regions.
                if (deleted.Any())
                {
                    // HACK: for corrupt database: sort to be safe
                    return deleted.Values.OrderBy(te => te.ThumbnailPosition).Last();
                }
                else
                {
                    return null;
                }
            }
        }

        private void SetDirty()
        {
            // Both orders go stale on any change to the set or to a region's size.
            if (!byLengthDirty)
            {
                byLengthDirty = true;
            }
            if (!byPositionDirty)
            {
                byPositionDirty = true;
            }
        }
    }
}
