/*
 * Renames library entries in chunks of up to 64 update entries, each with an old and a new URI.
 * Entries whose new URI is an existing directory are handled as folders and the rest as files
 * grouped by their new library folder, all inside one library invocation: folders first, then
 * files, then a save. RenameFolder rewrites the folder and the names of all its descendant folders
 * by prefix. RenameFile updates a known file entity or creates one for an unknown supported media
 * file, and such new files are queued in newAddedFiles. UpdateTagsForAddedItems tags the queued
 * files after the save and empties the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;

namespace Ellemex.FileScannerLib
{
	using MediaLibrary = Ellemex.Framework.MediaLibrary.MediaLibrary;

	public class RenameEntriesTask : UpdateTask
	{
		private const int chunkSize = 64;
		/// <summary>
		/// Filled by RenameFile and emptied by UpdateTagsForAddedItems within the same ProcessChunk
		/// call.
		/// </summary>
		private List<FileUpdateInfo> newAddedFiles = new List<FileUpdateInfo>();

		public RenameEntriesTask(
			LibraryAdapter libraryAdapter,
			IFileSystem fileSystem,
			Drive drive,
			IEnumerable<FileUpdateInfo> files)
			: base(libraryAdapter, fileSystem, drive, files)
		{
		}

		protected override bool ProcessChunk()
		{
			var chunk = FileUpdateInfoEnumerator.Take(chunkSize);
			// Returning false reports that there is no more work.
			if (!chunk.Any())
				return false;

			// The split is made on the new URI existing as a directory on disk; anything else,
			// including a path that no longer exists, counts as a file.
			var files = chunk.Where(item => !FileSystem.DirectoryExists(item.FileUri)).ToArray();
			var folders = chunk.Except(files).ToArray();

			// Each group key is the library folder path of the file's new parent directory, so a
			// file is looked up under the folder's new name.
			var filesByFolder = files
				.GroupBy(file => LibraryPathHelper.GetFolderNamePart(Drive.DriveName, FileSystem.GetDirectoryName(file.FileUri)))
				.ToArray();

			LibraryAdapter.Invoke(
				mediaLibrary =>
					{
						foreach (var folder in folders)
							RenameFolder(mediaLibrary, folder);

						foreach (var grouping in filesByFolder)
						{
							var folderEntity = Drive.GetFolder(grouping.Key);
							// Files whose new folder is not in the library are skipped.
							if (folderEntity == null)
								continue;
							foreach (var file in grouping)
								RenameFile(mediaLibrary, folderEntity, file);
						}

						// The new File entities are saved before tags are added to them.
						mediaLibrary.Save();

						UpdateTagsForAddedItems(mediaLibrary);
					},
				System.Windows.Threading.DispatcherPriority.Normal);

			return true;
		}

		private void RenameFolder(MediaLibrary mediaLibrary, FileUpdateInfo fileUpdateInfo)
		{

			var folderPath = LibraryPathHelper.GetFolderNamePart(fileUpdateInfo.FileUri);
			var oldFolderPath = LibraryPathHelper.GetFolderNamePart(fileUpdateInfo.OldFileUri);

			// Folders already recorded at the new path or below it are deleted and saved first, so
			// afterwards only the renamed entities carry those paths.
			var existingFolders = Drive.GetFoldersRecursive(folderPath).ToArray();
			if (existingFolders.Any())
			{
				// Delete Folder Entities
				foreach (var folder in existingFolders)
				{
					folder.Drive = Drive;

					mediaLibrary.Entities.DeleteObject(folder);
				}

				mediaLibrary.Save();
			}

			{
				var foldersToBeRenamed = Drive.GetFoldersRecursive(oldFolderPath).ToArray();

				mediaLibrary.UpdateFolderTagByRenamedFolder(Drive, foldersToBeRenamed, oldFolderPath, folderPath);

				// exchange Drive folders (except the one being renamed)
				foreach (var folder in foldersToBeRenamed)
				{
					// The renamed folder itself is skipped here so GetFolder(oldFolderPath) below
					// still finds it; a descendant such as "/a/c" with old "/a" and new "/b"
					// becomes "/b" + "/c".
					if (!folder.FolderName.Equals(oldFolderPath))
						folder.FolderName = folderPath + folder.FolderName.Substring(oldFolderPath.Length);
				}

				// Rename folder
				var folderEntity = Drive.GetFolder(oldFolderPath);
				if (folderEntity == null)
					return;

				folderEntity.FolderName = folderPath;
				
				// Files directly in the folder get the new localized folder name as their event
				// name, but only when it differs from the old one.
				if (FileSystem.GetLocalizedFolderName(fileUpdateInfo.OldFileUri) != FileSystem.GetLocalizedFolderName(fileUpdateInfo.FileUri))
				{
					var children = folderEntity.Files.ToArray();
					foreach (var child in children)
						child.EventName = FileSystem.GetLocalizedFolderName(fileUpdateInfo.FileUri);
				}
			}
		}

		/// <summary>
		/// Returns the existing entity after renaming it, otherwise null, also when a new entity
		/// was created.
		/// </summary>
		private File RenameFile(MediaLibrary mediaLibrary, Folder folderEntity, FileUpdateInfo fileUpdateInfo)
		{
			if (folderEntity == null || fileUpdateInfo == null)
				return null;

			var folderPath = LibraryPathHelper.GetFolderNamePart(FileSystem.GetDirectoryName(fileUpdateInfo.FileUri));
			var fileName = LibraryPathHelper.GetFileNamePart(fileUpdateInfo.FileUri);
			var ext = LibraryPathHelper.GetExtensionPart(fileUpdateInfo.FileUri);

			// The entity is found by its old URI.
			File fileEntity = folderEntity.GetFile(fileUpdateInfo.OldFileUri);
			if (fileEntity != null)
			{
				fileEntity.FileName = fileName;
				fileEntity.Extension = ext;
				return fileEntity;
			}

			// Add Missing Files
			if (FileExtensions.IsSupported(ext))
			{
				var metadata = MetadataProvider.Create(fileUpdateInfo.FileUri);
				if (metadata.MediaKind != MediaKind.Unspecified)
				{
					IFileInfo info = FileSystem.GetFileInfo(fileUpdateInfo.FileUri);
					if (info != null)
					{
						var folderUri = FileSystem.GetDirectoryName(info.Uri);
						if (folderEntity == null)
							folderEntity = mediaLibrary.ForceFolder(Drive, folderPath);

						var file = Framework.MediaLibrary.File.CreateFile(
							0,
							folderEntity.PKFolder,
							fileName,
							ext,
							metadata.FileSize,
							info.LastWriteTimeUtc,
							info.CreationTimeUtc,
							metadata.MediaKind.ToString(),
							FileSystem.GetLocalizedFolderName(folderUri),
							MediaLibrary.GenerateGuid(),
							DateTime.Now);

						file.Folder = folderEntity;
						file.Title = fileName;
						file.ThumbnailState = file.NeedsExplicitThumbnail
							? ThumbnailState.NotQueried
							: ThumbnailState.Updated;

						file.UpdateMetadataFrom(metadata);
						mediaLibrary.Entities.AddToFile(file);

						// Entity and metadata are kept on the update info so
						// UpdateTagsForAddedItems can pair them.
						fileUpdateInfo.FileEntity = file;
						fileUpdateInfo.Metadata = metadata;

						// add newly added file to the list to preserve tags and folder tags
						newAddedFiles.Add(fileUpdateInfo);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Update both file tags and folder tags for added items
		/// </summary>
		/// <param name="mediaLibrary"></param>
		private void UpdateTagsForAddedItems(MediaLibrary mediaLibrary)
		{
			// update tags in the added items.
			if (!newAddedFiles.IsNullOrEmpty())
			{
				// some new added file needs to update tags accordingly
				var fileMetadataPairs = newAddedFiles.Select(item => new KeyValuePair<Framework.MediaLibrary.File, MetadataProvider>(item.FileEntity, item.Metadata)).ToArray();
				// Tags are added to the files collected in this chunk; the list is then cleared.
				mediaLibrary.AddTagsToFiles(fileMetadataPairs);
				// Clearing keeps files of this chunk from being tagged again by the next chunk.
				newAddedFiles.Clear();
			}
		}
	}
}
