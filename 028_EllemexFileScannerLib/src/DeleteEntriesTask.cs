using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Diagnostics;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.Framework.Toolkit;
using EvdaZa.Extensions;

namespace Ellemex.FileScannerLib
{
	/// <summary>
	/// Deletes all File and Folder entries whose file/folder it cannot find anymore.
	/// </summary>
	public class DeleteEntriesTask : UpdateTask
	{
		/// <summary>
		/// The number of files the task should process within one chunk.
		/// </summary>
		/// <remarks>Chunks are processed directly after the respective DB query. This is done
		/// in order to keep the query independent of the UI.</remarks>
		private const int chunkSize = 100;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteEntriesTask"/> class.
		/// </summary>
		/// <param name="libraryAdapter">The library adapter.</param>
		/// <param name="fileSystem">The file system object.</param>
		/// <param name="drive">The drive to process.</param>
		/// <param name="files">The files.</param>
		public DeleteEntriesTask(LibraryAdapter libraryAdapter, IFileSystem fileSystem, Drive drive,
			IEnumerable<FileUpdateInfo> files)
			: base(libraryAdapter, fileSystem, drive, files)
		{
		}

		/// <summary>
		/// Processes the next chunk of work
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if further work exists, otherwise <c>false</c>.
		/// </returns>
		protected override bool ProcessChunk()
		{
			// Runs the whole chunk inside the library adapter so every delete and save uses the
			// same media library context.
			return LibraryAdapter.Invoke(mediaLibrary =>
			{
				// Take advances the shared enumerator, so each call sees the next up to 100
				// entries and an exhausted source yields an empty chunk.
				var fileInfos = FileUpdateInfoEnumerator.Take(chunkSize);
				// An empty chunk ends the task, so pending folder index changes and entity
				// deletions are saved only once, here.
				if (!fileInfos.Any())
				{
					if (mediaLibrary.IndexedFolders != null)
						mediaLibrary.IndexedFolders.SaveChanges(false);
					mediaLibrary.Save();
					return false;
				}

				try
				{
					// Groups by library folder name so each folder is looked up once per chunk
					// instead of once per file.
					var filesByFolder = fileInfos.GroupBy(fileInfo =>
						LibraryPathHelper.GetFolderNamePart(Drive.DriveName, FileSystem.GetDirectoryName(fileInfo.FileUri)));

					foreach (var filesInFolder in filesByFolder)
					{
						var folder = Drive.GetFolder(filesInFolder.Key);
						// A folder unknown to the library has no file entries to delete, so its
						// files stay unprocessed and are tried as folders below.
						if (folder == null)
							continue;
						foreach (var fileUpdateInfo in filesInFolder)
						{
							var file = folder.GetFile(fileUpdateInfo.FileUri);
							if (file == null) continue;
							mediaLibrary.Entities.DeleteObject(file);
							// Marks the entry so the folder pass below skips it; anything left
							// unmarked is treated as a possibly deleted folder.
							fileUpdateInfo.Processed = true;
						}
					}

					foreach (var fileUpdateInfo in fileInfos)
					{
						if (!fileUpdateInfo.Processed)
						{
							// The whole URI is used as the folder name here, because an unmatched
							// entry may have been a folder rather than a file.
							var folderName = LibraryPathHelper.GetFolderNamePart(
								Drive.DriveName,
								fileUpdateInfo.FileUri
								);

							// ToArray materializes the folders before deleting, so the query is
							// not re-run while entities are being removed.
							var foldersToDelete = Drive.GetFoldersRecursive(folderName).ToArray();
							if (foldersToDelete.Any())
							{
								foreach (var folder in foldersToDelete)
									mediaLibrary.Entities.DeleteObject(folder);

								var dataSourceCollection = mediaLibrary.IndexedFolders;
								if (dataSourceCollection != null)
									mediaLibrary.IndexedFolders.Remove(Drive, fileUpdateInfo.FileUri.LocalPath);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Only COM and IO failures are swallowed; anything else propagates and stops
					// the task.
					if (!ex.IsSmmComException() && !ex.IsIORelatedException())
						throw;

					// without this exception the task and scanner initialization wont be completed 
					Trace.Fail("ProcessChunk:" + ex.Message);
				}

				// Returns true even after a swallowed failure, so the next chunk is still
				// processed.
				return true;
			});
		}
	}
}
