using System.Windows.Media;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Node in a data compilation tree.
	/// </summary>
	public interface IVXSNode
	{
		string Name { get; set; }

		/// <summary>
		/// Nullable, so a node may report no size.
		/// </summary>
		ulong? Size { get; }

		bool IsEditing { get; set; }

		string Path { get; }

		string SourcePath { get; } // for multisession content

		IVXSFolderNode Parent { get; }

		/// <summary>
		/// Moving a node means Detach then add it under another folder.
		/// </summary>
		void Detach(); // detach self from the tree, allowing adding to a different folder (without copying)

		ImageSource Icon { get; }

		string FileType { get; }
	}
}
