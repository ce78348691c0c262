using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.Oops;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;
using EvdaZa;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using File = System.IO.File;

namespace Ellemex.FileScannerLib
{
	using MediaLibrary = Ellemex.Framework.MediaLibrary.MediaLibrary;

	/// <summary>
	/// Moves thumbnail files from the file scanner's service directory to SMedia's thumbnail zone
	/// since SMedia's thumbnail zone is now located under its LiveData directory.
	/// </summary>
	public class ThumbnailUpgradeTask : ScanningTask
	{
		// number being retrieved by the function querying the files and being added to the itemsProcessed list
		private const int chunkSize = 1024; // we will not exceed this number per batch

		// the very function being executed depends on the one being executed before
		private Action activeSubTask;

		// enumerator object enumerating itemsProcessed list
		private IEnumerator<ExtractionInfo> itemEnumerator;

		// no more than chunkSize objects are here for migration at any given time
		private List<ExtractionInfo> itemsProcessed;

		/// <summary>
		/// Gives the destination path in the new thumbnail store for each media object and size.
		/// </summary>
		private readonly IGlobalThumbnailProvider thumbnailProvider;

		private readonly QueryAdapter0<Entities, IQueryable<ExtractionInfo>> scanThumbnailQuery;

		/// <summary>
		/// Upgrades every file not yet upgraded; a file whose move failed (NotQueried) is left to
		/// the thumbnail extraction.
		/// </summary>
		public ThumbnailUpgradeTask(LibraryAdapter libraryAdapter)
			: base(TaskPriority.ThumbnailUpgrade, libraryAdapter, null)
		{
			activeSubTask = QueryFiles;
			itemsProcessed = new List<ExtractionInfo>(chunkSize);
			thumbnailProvider = SmmComponents.GlobalThumbnailProvider;
			bool isNamePlain = LibraryAdapter.IsNamePlainInDatabase(libraryAdapter.SupportedFeatures);
			scanThumbnailQuery = entities =>
				from file in entities.File
				where file.ThumbnailState != ThumbnailState.Upgraded && file.ThumbnailState != ThumbnailState.NotQueried
				select new ExtractionInfo { File = file, DriveName = file.Folder.Drive.DriveName, FolderName = file.Folder.FolderName,
					FileName = file.FileName, Extension = file.Extension, Guid = file.Guid, MediaItemFolderId = file.Folder.MediaObjectFolderId, IsNamePlain = isNamePlain };
		}

		#region ProcessChunk

		/// <summary>
		/// Runs one step of the chain QueryFiles, then UpgradeThumbnails per item, then QueryFiles
		/// again; the task stops when the step is null.
		/// </summary>
		protected override bool ProcessChunk()
		{
			// this should never happen since if activeSubTask was null it would be (almost)
			// immediately removed from the list of active tasks.
			// But this check is more save anyway because the cost is much smaller than a task
			// being removed from a task list not even started.
			if (activeSubTask != null)
				activeSubTask();
			return activeSubTask != null;
		}

		/// <summary>
		/// Query all media objects "missing" current-sized thumbnail, not exceeding
		/// ThumbnailUpgradeTask.chunkSize. Collection of queried objects are enumerated by the
		/// UpgradeThumbnails - function.
		/// </summary>
		private void QueryFiles()
		{
			if (itemEnumerator != null)
			{
				itemEnumerator.Dispose();
				itemEnumerator = null;
			}

			// Loads at most 1024 entries per round, so memory stays bounded however large the
			// catalog is.
			List<ExtractionInfo> files = LibraryAdapter.Invoke(
				(MediaLibrary mediaLibrary) =>
				scanThumbnailQuery(mediaLibrary.Entities).Take(chunkSize).ToList(),
				System.Windows.Threading.DispatcherPriority.Normal);

			if (files != null)
			{
				itemEnumerator = files.GetEnumerator();
				activeSubTask = UpgradeThumbnails;
			}
			else
				activeSubTask = null;
		}

		#endregion // ProcessChunk

		#region UpgradeThumbnails

		/// <summary>
		/// Moves the thumbnail files to the extractor task's process directory and updates the
		/// (OOPS -) results file accordingly.
		/// </summary>
		private void UpgradeThumbnails()
		{
			// Each call handles one item; when the enumerator runs out, the finished batch is
			// saved and the next query is scheduled.
			if (!itemEnumerator.MoveNext())
			{
				// no more items. Either we are done or collects new items in QueryFiles.
				if (itemsProcessed.Count > 0)
				{
					UpdateMediaLibrary();
					activeSubTask = QueryFiles;
					// we're done this round, will use the next chunk for another round of processing
				}
				else
				{
					activeSubTask = null;
				}

				return;
			}
			ExtractionInfo currentItem = itemEnumerator.Current;
			// The item is added to the batch before any early return so its state is still written
			// back.
			itemsProcessed.Add(currentItem);
			// The state starts as NotQueried and becomes Upgraded only after the move succeeds, so
			// a failed item is queried again.
			currentItem.ThumbnailState = ThumbnailState.NotQueried;
			try
			{
				if (currentItem.MediaObjectId == null)
					return;
				if (currentItem.File.ThumbnailState == ThumbnailState.Extracted)
				{
					string mlThumbnailPath;
					if (MoveThumbnail(currentItem, ThumbnailSize.ExtraLarge, out mlThumbnailPath))
					{
						string smallPath;
						// When no Large thumbnail can be moved, one is scaled down from the
						// ExtraLarge file out of process.
						if (!MoveThumbnail(currentItem, ThumbnailSize.Large, out smallPath))
						{
							OutOfProcess.Default.Invoke<string, string>(ScaleDownThumbnail, mlThumbnailPath, smallPath);
						}
						thumbnailProvider.ThumbnailsUpdatedFromOutside(
							currentItem.MediaObjectId,
							currentItem.File.FileModificationTime);
						currentItem.ThumbnailState = ThumbnailState.Upgraded;
					}
				}
				else
				{
					// Items with no extracted thumbnail have nothing to move, so they are marked
					// as done.
					currentItem.ThumbnailState = ThumbnailState.Upgraded; // for no thumbnail
				}
			}
			catch (Exception ex)
			{
				// Expected I/O, COM and remoting failures are traced so one item does not stop the
				// task; any other exception is rethrown.
				if (ex is SmmException || ex.IsComException() || ex.IsIORelatedException()
					|| ex is TargetInvocationException || ex is System.Runtime.Remoting.RemotingException)
					Trace.Fail("UpgradeThumbnails failed: " + ex);
				else
					throw;
			}
		}

		private static void ScaleDownThumbnail(string largeThumbnailPath, string smallThumbnailPath)
		{
			using (ImageManager thumbnail = new ImageManager(largeThumbnailPath))
			{
				using (FileStream smallThumbnailstream = File.Open(smallThumbnailPath, FileMode.Create, FileAccess.Write))
				{
					// The small thumbnail is 160 pixels.
					thumbnail.CreateThumbnail(160, smallThumbnailstream);
				}
			}
		}

		/// <summary>
		/// Moves the thumbnail to the standard service path directory so TextExtractor will not recreate
		/// the thumbnail unnecessarily once the web service has been finished and is ready to be
		/// invoked.
		/// </summary>
		/// <param name="item">item to get thumbnail path to be moved from</param>
		/// <param name="thumbnailSize">thumbnail type to be requested from thumbnail provider (currently just Large and ExtraLarge)</param>
		/// <param name="smmThumbnailPath">thumbnail path where thumbnail provider wants to have the thumbnail placed</param>
		/// <returns>true if thumbnail has been moved successfully or if destination thumbnail
		/// is already present by any reason, false otherwise</returns>
		private bool MoveThumbnail(ExtractionInfo item, ThumbnailSize thumbnailSize, out string smmThumbnailPath)
		{
			IMediaPath smmThumbnailFile = thumbnailProvider.GetThumbnailPaths(item.MediaObjectId, new ThumbnailSize[] { thumbnailSize }).FirstOrDefault();
			if (smmThumbnailFile != null)
			{
				// The out path is set even when the move fails, so the caller can still write a
				// scaled copy there.
				smmThumbnailPath = smmThumbnailFile.FindUri().LocalPath;
				string mlThumbnailPath = LibraryAdapter.GetThumbnailPath(item.Guid, thumbnailSize);
				return MoveThumbnailFile(mlThumbnailPath, smmThumbnailPath);
			}
			smmThumbnailPath = null;
			return false;
		}

		private static bool MoveThumbnailFile(string mediaLibraryThumbnailPath, string smmThumbnailPath)
		{
			// An existing destination counts as success and the source is left in place.
			if (File.Exists(smmThumbnailPath))
				return true;
			if (File.Exists(mediaLibraryThumbnailPath))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(smmThumbnailPath));
				try
				{
					File.Move(mediaLibraryThumbnailPath, smmThumbnailPath);
					return true;
				}
				catch (IOException)
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Updates the thumbnail state for migrated files
		/// </summary>
		private void UpdateMediaLibrary()
		{
			IGlobalThumbnailProvider gtp = SmmComponents.GlobalThumbnailProvider;
			// The thumbnail provider is updated before the states are saved to the catalog.
			gtp.ForceGmdsUpdate();
			LibraryAdapter.Invoke(
				(MediaLibrary mediaLibrary) =>
				{
					itemsProcessed.ForEach((item) => { item.File.ThumbnailState = item.ThumbnailState; });
					mediaLibrary.Save();
				},
				System.Windows.Threading.DispatcherPriority.Normal);
			// A new list replaces the old one because the saved batch must not be written twice.
			itemsProcessed = new List<ExtractionInfo>(chunkSize);
		}
		#endregion // UpgradeThumbnails

		/// <summary>
		/// Clean up resources that are still being used.
		/// Disposes the enumerator.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (itemEnumerator != null)
			{
				itemEnumerator.Dispose();
				itemEnumerator = null;
			}
		}
	}
}
