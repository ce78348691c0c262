/*
 * Extension methods that walk an item tree through FirstChild and Next links, yielding items
 * lazily; a null item yields nothing.
 */
using System.Collections.Generic;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.CommonContracts
{
	public static class IEnumerableItem
	{
		/// <summary>
		/// Walks depth-first in pre-order: each child is yielded, then its whole subtree, before
		/// the walk moves to the next sibling.
		/// </summary>
		public static IEnumerable<IItem> Descendants(this IItem item)
		{
			if (item != null)
			{
				for (IItem firstChild = item.FirstChild; firstChild != null; firstChild = firstChild.Next)
				{
					yield return firstChild;

					foreach (IItem nextDescendant in Descendants(firstChild))
					{
						yield return nextDescendant;
					}
				}
			}
		}

		public static IEnumerable<IItem> ImmediateChildren(this IItem item)
		{
			if (item != null)
			{
				for (IItem firstChild = item.FirstChild; firstChild != null; firstChild = firstChild.Next)
				{
					yield return firstChild;
				}
			}
		}
	}
}
