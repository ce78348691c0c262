/*
 * Wraps a fixed list of strings behind the INMCFConstStringList contract. The list is filled once
 * in the constructor and is never changed afterwards. Count and indexed access read it directly,
 * and GetEnumerator hands out a forward-only cursor over the same list.
 */
using NMCoFoundationLib;
using System.Collections.Generic;
using System;

namespace Ellemex.Framework.SmmBasics
{
  public class NMCFConstStringList : INMCFConstStringList
  {
    private List<string> values = new List<string>();

    public NMCFConstStringList()
    {
    }

    /// <summary>
    /// AddRange copies the items in order, so duplicates and null entries are kept; a null sequence
    /// makes AddRange throw ArgumentNullException.
    /// </summary>
    public NMCFConstStringList(IEnumerable<string> values) : this()
    {
      this.values.AddRange(values);
    }

    /// <summary>
    /// Cursor that starts before the first item. GetCurrent returns null before the first MoveNext
    /// and after the end, instead of throwing.
    /// </summary>
    class NMCFStringEnumerator4StringEnumerator : INMCFStringEnumerator
    {
      List<string> values;
      int index = -1;

      public NMCFStringEnumerator4StringEnumerator(List<string> values)
      {
        this.values = values;
      }

      public string GetCurrent()
      {
        if (index >= 0 && index < values.Count) {
          return values[index];
        }
        return null;
      }

      public bool MoveNext()
      {
        // Index stops at Count, so once the end is reached further calls keep returning false and
        // never overflow.
        if (index < values.Count) {
          index++;
        }
        return index < values.Count;
      }
    }

    public int GetCount()
    {
      return values.Count;
    }

    public INMCFStringEnumerator GetEnumerator()
    {
      return new NMCFStringEnumerator4StringEnumerator(values);
    }

    public string GetItem(int lIndex)
    {
      return values[lIndex];
    }
  }
}
