using System.Linq;
using System.Collections.Generic;

namespace Belnomex.Modules.Flash.ExternalInterface.Model
{
	/// <summary>
	/// Photo tree node that holds child nodes. Loaded starts as true.
	/// </summary>
	public class Album : IPhotoNode
	{
		public Album()
		{
		}

		private string _id;
		private string _label;
		private string _urlThumb;
		private List<IPhotoNode> _nodes = new List<IPhotoNode>();
		private bool _loaded = true;

		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Label
		{
			get { return _label; }
			set { _label = value; }
		}

		public string UrlThumb
		{
			get { return _urlThumb; }
			set { _urlThumb = value; }
		}

		public IPhotoNode[] Nodes
		{
			// Returns a copy, so changing the returned array does not change the album.
			get { return _nodes.ToArray(); }
			// Copies the given array into a new list. A null value makes the List constructor
			// throw.
			set { _nodes = new List<IPhotoNode>(value); }
		}

		public bool Loaded
		{
			get { return _loaded; }
			set { _loaded = value; }
		}



		public void Add(IPhotoNode node)
		{
			_nodes.Add(node);
		}

		public void AddRange(IPhotoNode[] nodes)
		{
		    _nodes.AddRange(nodes);
		}

		public void Remove(IPhotoNode node)
		{
			_nodes.Remove(node);
		}

		public void Clear()
		{
			_nodes.Clear();
		}

		/// <summary>
		/// Sorts the elements in the entire <see cref="T:System.Collections.Generic.List`1"/> using the specified comparer.
		/// </summary>
		/// <param name="comparer">The <see cref="T:System.Collections.Generic.IComparer`1"/> implementation to use when comparing elements, or null to use the default comparer <see cref="P:System.Collections.Generic.Comparer`1.Default"/>.</param>
		/// <exception cref="T:System.InvalidOperationException">The default comparer <see cref="P:System.Collections.Generic.Comparer`1.Default"/> cannot find an implementation of the <see cref="T:System.IComparable`1"/> generic interface or the <see cref="T:System.IComparable"/> interface for type <typeparamref name="T"/>.</exception>
		public void Sort(IComparer<IPhotoNode> comparer)
		{
			_nodes.Sort(comparer);
		}
	}
}
