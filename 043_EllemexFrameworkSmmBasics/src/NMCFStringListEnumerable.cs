/*
 * Wraps a COM string list as IEnumerable<string>, opening a fresh COM enumerator each time it is
 * enumerated.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace Ellemex.Framework.SmmBasics
{
    public class NMCFStringListEnumerable : IEnumerable<string>
    {
        private INMCFConstStringList stringList;

        public NMCFStringListEnumerable(INMCFConstStringList stringList)
        {
            this.stringList = stringList;
        }

        public IEnumerator<string> GetEnumerator()
        {
            INMCFStringEnumerator enumerator = stringList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return enumerator.GetCurrent();
            }
            // This runs only after MoveNext returns false, so the COM enumerator is released only
            // when an enumeration runs to its end.
            Marshal.ReleaseComObject(enumerator);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
