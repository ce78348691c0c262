using BurnAPILib;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	using Ellemex.Framework.Burn.ViewModel;

	/// <summary>
	/// A file of a data compilation: wraps the engine's file node.
	/// </summary>
	class VXSFile : VXSNode, IVXSNode
	{
		readonly VXSFolder parent;

		internal VXSFile(INode node, VXSFolder parent)
		{
			Node = node;
			this.parent = parent;
		} // CTOR

		/// <summary>
		/// the engine's node
		/// </summary>
		internal INode Node { get; private set; }

		public string Name
		{
			get { return Node.Name; }
			set { Node.Name = value; }
		} // property Name

		public ulong? Size
		{
			get { return Node.Size; }
		} // property Size

		public bool IsEditing { get; set; }

		public string Path
		{
			get { return System.IO.Path.Combine(parent.Path, Name); }
		} // property Path

		public override string SourcePath
		{
			get { return Node.SourcePath; }
		} // property SourcePath

		public IVXSFolderNode Parent
		{
			get { return parent; }
		} // property Parent

		public void Detach()
		{
			parent.RemoveSubNode(this, Node);
		} // Detach

		/// <summary>
		/// The extension of the file, e.g. ".txt".
		/// </summary>
		public string FileType
		{
			get { return System.IO.Path.GetExtension(Name); }
		} // property FileType
	} // class VXSFile
} // namespace
