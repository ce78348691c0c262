using System.Collections;
using System.Linq;
using System.Windows.Input;
using EvdaZa;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// View model of a data compilation list: the folder on show, the nodes selected in it and the
	/// edits the list offers (add files, delete, go up, new folder).
	/// </summary>
	public class DataCompilationViewModel : NotifyPropertyChangedImplementation
	{
		private const string NewFolderName = "New Folder";

		private IVXSFolderNode currentFolder;

		public DataCompilationViewModel(IDataCompilation dataCompilation)
		{
			DataCompilation = dataCompilation;
			currentFolder = dataCompilation.RootNode;

			// The new folder gets a free name and opens for renaming.
			NewFolderCommand = new GenericCommand
			{
				CanExecuteCallback = param => CurrentFolder != null,
				ExecuteCallback = param => CurrentFolder.AddNewFolder(NewFolderName, DirectoryFillMode.FillAutoRename).IsEditing = true
			};
		}

		public IDataCompilation DataCompilation { get; private set; }

		/// <summary>
		/// The folder whose sub nodes the list shows; starts at the root.
		/// </summary>
		public IVXSFolderNode CurrentFolder
		{
			get { return currentFolder; }
			set
			{
				if (currentFolder != value)
				{
					currentFolder = value;
					ReportPropertyChanged("CurrentFolder");
				}
			}
		}

		/// <summary>
		/// The list's selection; the list sets null when it unloads.
		/// </summary>
		public IList SelectedItems { get; set; }

		public ICommand NewFolderCommand { get; private set; }

		/// <summary>
		/// Adds files and folders into the current folder; colliding names are renamed.
		/// </summary>
		public void AddFiles(string[] files)
		{
			CurrentFolder.AddRecursive(files, DirectoryFillMode.FillAutoRename);
		}

		public void GoLevelUp()
		{
			if (CurrentFolder != null && CurrentFolder.Parent != null)
			{
				CurrentFolder = CurrentFolder.Parent;
			}
		}

		public void DeleteSelection()
		{
			if (SelectedItems == null)
			{
				return;
			}

			// Copied first: each Detach changes the folder and with it the list's selection.
			foreach (IVXSNode node in SelectedItems.OfType<IVXSNode>().ToList())
			{
				node.Detach();
			}
		}
	}
}
