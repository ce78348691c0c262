/*
 * Extensions that advance an enumerator in place: Skip discards items and Take collects them, each
 * stopping early when the sequence ends. Both change the state of the enumerator passed in, so
 * later calls on the same enumerator continue where the last one left off.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace EvdaZa.Extensions
{
    public static class EnumeratorExtensions
    {
        #region NonGeneric

        /// <summary>
        /// Returns the same enumerator after at most numberOfItems MoveNext calls. A count of zero
        /// or less moves nothing.
        /// </summary>
        public static IEnumerator Skip(this IEnumerator self, int numberOfItems)
        {
            if (self == null)
            {
                throw new ArgumentNullException("self");
            }

            for (int count = 0; count < numberOfItems; count++)
            {
                if (!self.MoveNext())
                {
                    break;
                }
            }

            return self;
        }

        #endregion

        #region Generic

        /// <summary>
        /// The list is presized to numberOfItems, so a negative count makes the List constructor
        /// throw. On a short sequence the list holds fewer items; for example, Take(5) on three
        /// remaining items returns three.
        /// </summary>
        public static IList<T> Take<T>(this IEnumerator<T> self, int numberOfItems)
        {
            if (self == null)
            {
                throw new ArgumentNullException("self");
            }

            var result = new List<T>(numberOfItems);
            for (int count = 0; count < numberOfItems; count++)
            {
                if (!self.MoveNext())
                {
                    break;
                }

                result.Add(self.Current);
            }

            return result;
        }

        #endregion
    }
}
