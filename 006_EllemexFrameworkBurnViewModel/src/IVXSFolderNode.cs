/*
 * Folder node in a compilation tree. Callers cannot change its child list directly, so they add
 * children through AddNewFolder and AddRecursive, with the fill mode deciding what happens on name
 * collisions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ellemex.Framework.Burn.ViewModel
{
	public interface IVXSFolderNode : IVXSNode
	{
		ReadOnlyObservableCollection<IVXSNode> SubNodes { get; }

		IVXSFolderNode AddNewFolder(string folderName, DirectoryFillMode fillMode);

		void AddRecursive(IEnumerable<String> paths, DirectoryFillMode fillMode);
	}
}
