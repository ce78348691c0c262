/*
 * Deletes stored files whose GUID, taken from the file path, is no longer among the GUIDs of the
 * media library's File entities. ProcessChunk runs one step per call. The first call runs
 * Initialize, which loads every File GUID into a set and builds an enumerator over the directories
 * found under each storage folder. Each later call cleans one directory through Process, and the
 * task ends once the enumerator is exhausted. Count totals the successful deletions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.Toolkit;
using Task=Ellemex.Framework.SmmBasics.Task;

namespace Ellemex.FileScannerLib
{
	/// <summary>
	/// This task removes all (left-over) stored files that are no longer referenced by the media library.
	/// </summary>
	public class CleanupTask : Task
	{
		private readonly LibraryAdapter libraryAdapter;
		/// <summary>
		/// Snapshot of all File GUIDs, taken once in Initialize and used for every directory
		/// afterwards.
		/// </summary>
		private HashSet<string> guidLookUp;
		private IEnumerator<IDirectoryInfo> directoryEnumerator;
		private IFileSystem fileSystem;
		/// <summary>
		/// The step the next ProcessChunk call runs: Initialize, then Process, then null when
		/// finished.
		/// </summary>
		private Action activeSubTask;

		/// <summary>
		/// Initializes a new instance of the <see cref="CleanupTask"/> class.
		/// </summary>
		/// <param name="libraryAdapter">The library adapter.</param>
		public CleanupTask(LibraryAdapter libraryAdapter, IFileSystem fileSystem)
			: base(TaskPriority.Background)
		{
			this.libraryAdapter = libraryAdapter;
			this.fileSystem = fileSystem;

			activeSubTask = Initialize;
		}

		/// <summary>
		/// Processes the next chunk of work
		/// </summary>
		/// <returns>
		///   <c>true</c> if further work exists, otherwise <c>false</c>.
		/// </returns>
		protected override bool ProcessChunk()
		{
			if (activeSubTask != null)
			{
				activeSubTask();
			}

			// Process clears the step only on the call that finds no directory left, so the last
			// directory still returns true and the following call returns false.
			return activeSubTask != null;
		}

		/// <summary>
		/// Built once per type and selects the Guid of every File entity.
		/// </summary>
		private static readonly QueryAdapter0<Framework.MediaLibrary.Entities, IQueryable<string>> CleanUpQuery;

		static CleanupTask()
		{
			Expression<Func<Entities, IQueryable<string>>> query =
				entities => entities.File.Select(file => file.Guid);

			CleanUpQuery = new QueryAdapter0<Entities, IQueryable<string>>(query.Compile());
		}

		private void Initialize()
		{
			libraryAdapter.Invoke(mediaLibrary =>
				guidLookUp = new HashSet<string>(CleanUpQuery.Invoke(mediaLibrary.Entities))
			);
			var directoriesToScan = libraryAdapter.AllFileStorageFolders
				.SelectMany(item => fileSystem
                 .GetDirectoriesRecursive(new Uri(item)))
				 .AsEnumerable();

			directoryEnumerator = directoriesToScan.GetEnumerator();
			activeSubTask = Process;
		}

		private void Process()
		{
			if (directoryEnumerator.MoveNext())
			{
				RemoveOrphanedFiles(directoryEnumerator.Current);
			}
			else
			{
				activeSubTask = null;
			}
		}

		public int Count
		{
			get
			{
				return count;
			}
		}

		private int count = 0;

		private void RemoveOrphanedFiles(IDirectoryInfo directoryInfo)
		{
			foreach (var fileInfo in directoryInfo.GetFiles())
			{
				var guid = Framework.MediaLibrary.MediaLibrary.GetGuidFromPath(fileInfo.Uri.LocalPath);
				// A path that yields no GUID is left alone; only a GUID missing from the snapshot
				// marks the file for deletion.
				if (guid != null && !guidLookUp.Contains(guid))
				{
					try
					{
						fileInfo.Delete();
						count++;
					}
					catch (Exception ex)
					{
						// IO-related failures skip that file without counting it; any other
						// exception leaves the chunk.
						if (!ex.IsIORelatedException())
							throw;
					}
				}
			}
		}
	}
}
