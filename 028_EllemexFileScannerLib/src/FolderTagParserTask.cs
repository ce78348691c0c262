using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.Oops;
using Ellemex.Framework.SmmBasics;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;

namespace Ellemex.FileScannerLib
{
	/// <summary>
	/// Task for parsing file folders according to a given rule set.
	/// </summary>
	public class FolderTagParserTask : TagParserTask
	{
		/// <summary>
		/// Files grouped by their parents
		/// </summary>
		private List<IGrouping<long, File>> filesReadyToParse;
		private IEnumerator<IGrouping<long, File>> parsingFileEnumerator;

		/// <summary>
		/// the chunk size of parsing initially
		/// </summary>
		private readonly int chunkSize = 400;

		/// <summary>
		/// Files whose folder tagging failed are kept out of later queries so they are not retried
		/// forever.
		/// </summary>
		private readonly List<File> failedFiles = new List<File>();

		/// <summary>
		/// Initializes a new instance of the FolderTagParserTask class
		/// </summary>
		public FolderTagParserTask()
			: base(TaskPriority.Low) // the min priority used to parse file tags
		{
		}

		#region ProcessChunk


		/// <summary>
		/// query for file s
		/// </summary>
		protected override void QueryForUnparsedFiles()
		{
			List<File> filesToProcess = null;

			LibraryAdapter.Invoke(
				mediaLibrary =>
				{
					// Loads every file into memory; the filters below run in LINQ to Objects.
					var files = mediaLibrary.Entities.File.ToList();

					// Key type 0 with a positive key marks tag rows for files whose folder tags
					// are not parsed yet.
					var notParcedFileTags =
						 mediaLibrary.Entities.FileTag2.Where(item => item.KeyType == 0 && item.PrimaryKey > 0 && (item.IsFolderTagParsed == null || !item.IsFolderTagParsed.Value))
						.Select(item => item.PrimaryKey)
						.ToList();

					// chunk files by grouping them by their folders
					filesToProcess = files.Where(file => FolderTagExtensions.MediaKindStrings.Contains(file.MediaKindString))
															.Where(@file => !failedFiles.Any(item => item.PKFile == @file.PKFile))
															.Where(@file => notParcedFileTags.Contains(@file.PKFile))
															.OrderBy(@file => @file.FKFolder)
															.Take(chunkSize)
															.ToList();

				},
				System.Windows.Threading.DispatcherPriority.Normal);

			if (filesToProcess.IsNullOrEmpty())
			{
				ActiveStep = null;
				return;
			}

			filesReadyToParse = new List<IGrouping<long, File>>(filesToProcess.GroupBy(f => f.FKFolder));

			if (!filesReadyToParse.Any())
			{
				// late bail if we don't parse foled tags for everything
				ActiveStep = null;
				return;
			}

			// restart progressing file group enumeration
			if (parsingFileEnumerator != null)
				parsingFileEnumerator.Dispose();

			parsingFileEnumerator = filesReadyToParse.GetEnumerator();

			ActiveStep = ProcessFilesByGroup;
		}

		/// <summary>
		/// Process file (chunk) group by group(based on file's parent)
		/// </summary>
		protected override void ProcessFilesByGroup()
		{
			// When the groups run out, the task goes back to querying; it ends only when a query
			// finds nothing.
			if (parsingFileEnumerator == null || !parsingFileEnumerator.MoveNext())
			{
				// finished processing this chunk, try to query for more.
				ActiveStep = QueryForUnparsedFiles;
				return;
			}

			var group = parsingFileEnumerator.Current;
			if (group == null)
				return;

			LibraryAdapter.Invoke(mediaLibrary =>
			{
				// one file's parent's tag
				var folderEntity = Folder.GetFolder(mediaLibrary.Entities, group.Key);

				if (folderEntity != null)
				{
					// When tagging fails, the whole group is excluded from later queries.
					if (!mediaLibrary.AddFolderTagToFiles(folderEntity, group, true))
					{
						failedFiles.AddRange(group);
					}

					mediaLibrary.Save();
				}
			},
			System.Windows.Threading.DispatcherPriority.Normal);
		}

		#endregion // ProcessChunk

		#region Dispose

		/// <summary>
		/// Release the resources used by the object.
		/// </summary>
		/// <param name="disposing">Indicates whether this method is called by Dispose.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && parsingFileEnumerator != null)
			{
				parsingFileEnumerator.Dispose();
				parsingFileEnumerator = null;
			}
		}

		#endregion // Dispose

	}
}
