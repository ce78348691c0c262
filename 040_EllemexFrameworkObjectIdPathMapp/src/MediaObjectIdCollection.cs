/*
 * Wraps a private list of object ids that callers can only add to and enumerate, in insertion
 * order. Null entries are kept as they come, so a batch lookup's results stay aligned position by
 * position with its input.
 */
using System.Collections;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.ObjectIdPathMapper
{
    internal class MediaObjectIdCollection : IEnumerable<MediaObjectId>
    {
        private List<MediaObjectId> list = new List<MediaObjectId>();

        public void Add(MediaObjectId obj)
        {
            list.Add(obj);
        }

        public IEnumerator<MediaObjectId> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
