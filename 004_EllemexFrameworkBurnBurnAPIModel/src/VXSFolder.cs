using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using BurnAPILib;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	using Ellemex.Framework.Burn.ViewModel;

	/// <summary>
	/// A folder of a data compilation: wraps the engine's folder node and keeps one wrapper per
	/// child node. Content added from disk goes into the engine and shows up in SubNodes.
	/// </summary>
	class VXSFolder : VXSFolderNode, IVXSFolderNode
	{
		readonly VXSTree tree;
		readonly VXSFolder parent;
		readonly ObservableCollection<IVXSNode> subNodes = new ObservableCollection<IVXSNode>();

		/// <summary>
		/// Wraps the folder node and the children it already has.
		/// </summary>
		/// <param name="tree">the tree the folder belongs to</param>
		/// <param name="node">the engine's folder node</param>
		/// <param name="parent">the parent folder; null for the root</param>
		internal VXSFolder(VXSTree tree, INode node, VXSFolder parent)
		{
			this.tree = tree;
			this.parent = parent;
			Node = node;
			SubNodes = new ReadOnlyObservableCollection<IVXSNode>(subNodes);
			foreach (INode child in node.FirstChild.EnumerateSiblings())
			{
				subNodes.Add(Wrap(child));
			} // foreach child
		} // CTOR

		/// <summary>
		/// the engine's node
		/// </summary>
		internal INode Node { get; private set; }

		IVXSNode Wrap(INode child)
		{
			if (child.IsFolder)
				return new VXSFolder(tree, child, this);
			return new VXSFile(child, this);
		} // Wrap

		#region IVXSNode Member
		public string Name
		{
			get { return Node.Name; }
			set { Node.Name = value; }
		} // property Name

		/// <summary>
		/// The sum of the sizes of the content.
		/// </summary>
		public ulong? Size
		{
			get
			{
				ulong sum = 0;
				foreach (IVXSNode node in subNodes)
					sum += node.Size ?? 0;
				return sum;
			}
		} // property Size

		public bool IsEditing { get; set; }

		/// <summary>
		/// The path on the disc; the root is "\".
		/// </summary>
		public string Path
		{
			get { return parent == null ? "\\" : System.IO.Path.Combine(parent.Path, Name); }
		} // property Path

		/// <summary>
		/// A folder is made in the compilation, not added from a file.
		/// </summary>
		public override string SourcePath
		{
			get { return null; }
		} // property SourcePath

		public IVXSFolderNode Parent
		{
			get { return parent; }
		} // property Parent

		public void Detach()
		{
			if (parent == null)
				throw new InvalidOperationException("The root folder can't be detached.");
			parent.RemoveSubNode(this, Node);
		} // Detach

		public string FileType
		{
			get { return "Folder"; }
		} // property FileType
		#endregion

		#region IVXSFolderNode Member
		public ReadOnlyObservableCollection<IVXSNode> SubNodes { get; private set; }

		/// <summary>
		/// Adds a folder; the fill mode tells the engine what to do when the name exists.
		/// </summary>
		public IVXSFolderNode AddNewFolder(string folderName, DirectoryFillMode fillMode)
		{
			return (IVXSFolderNode)AddSubNode(Node.AddFolder(folderName, (int)fillMode));
		} // AddNewFolder

		/// <summary>
		/// Adds files and folders from disk, folders with all their content.
		/// </summary>
		public void AddRecursive(IEnumerable<string> paths, DirectoryFillMode fillMode)
		{
			if (paths == null)
				throw new ArgumentNullException("paths");
			tree.BeginPopulating();
			try
			{
				foreach (string path in paths)
				{
					if (Directory.Exists(path))
					{
						IVXSFolderNode folder = AddNewFolder(System.IO.Path.GetFileName(path.TrimEnd(System.IO.Path.DirectorySeparatorChar)), fillMode);
						folder.AddRecursive(Directory.GetFileSystemEntries(path), fillMode);
					} // if folder
					else if (File.Exists(path))
					{
						AddSubNode(Node.AddFile(path, (int)fillMode));
					} // if file
					else
					{
						throw new FileNotFoundException("The file to add does not exist.", path);
					}
				} // foreach path
			}
			finally
			{
				tree.EndPopulating();
			}
		} // AddRecursive
		#endregion

		/// <summary>
		/// Wraps the node the engine added and shows it in SubNodes.
		/// </summary>
		IVXSNode AddSubNode(INode node)
		{
			IVXSNode added = Wrap(node);
			subNodes.Add(added);
			return added;
		} // AddSubNode

		internal void RemoveSubNode(IVXSNode subNode, INode node)
		{
			node.Remove();
			subNodes.Remove(subNode);
		} // RemoveSubNode
	} // class VXSFolder
} // namespace
