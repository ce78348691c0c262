namespace Ellemex.Framework.Burn.BurnAPIModel
{
	using System.Collections.Generic;
	using BurnAPILib;

	/// <summary>
	/// A collection of BurnAPI native extensions
	/// </summary>
	static class BapiExtensions
	{
		/// <summary>
		/// Enumerates the sibling nodes
		/// </summary>
		/// <param name="startNode">the start node</param>
		/// <returns>the sibling nodes</returns>
		public static IEnumerable<INode> EnumerateSiblings(this INode startNode)
		{
			INode node = startNode;
			// Walks the Next chain starting at startNode itself; a null start gives an empty
			// sequence.
			while (node != null)
			{
				yield return (node);
				// Next is read lazily, only when the caller asks for the next item, so a chain
				// changed during enumeration is followed as it stands then.
				node = node.Next;
			} // while
		} // EnumerateSiblings
	}
} // namespace
