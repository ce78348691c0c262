using System;
using Ellemex.Framework.MediaLibrary;

namespace Ellemex.FileScannerLib
{
	/// <summary>
	/// Collects all necessary infos about a file.
	/// </summary>
	public class FileUpdateInfo
	{
		/// <summary>
		/// The drive the file is located at.
		/// </summary>
		/// <value>The drive.</value>
		public Drive Drive
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the file URI.
		/// </summary>
		/// <value>The file URI.</value>
		public Uri FileUri
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the old file URI if it was a file rename-task.
		/// </summary>
		/// <value>The old file URI.</value>
		public Uri OldFileUri
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the file entity related to the file.
		/// </summary>
		/// <value>The file entity.</value>
		public File FileEntity
		{
			// Set only when the file already has a library entry; null means the file is new and
			// will be added.
			get;
			set;
		}

		///<summary>
		///Gets or sets the metadata obtained from the media file.
		///</summary>
		public MetadataProvider Metadata
		{
			// Stays null when extraction found no media kind, and such files are skipped by the
			// update step.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a flag indicating whether this update
		/// is processed yet.
		/// </summary>
		/// <value><c>true</c> if processed; otherwise, <c>false</c>.</value>
		public bool Processed
		{
			// Set once a file entry has been deleted, so later passes over the same chunk skip it.
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileUpdateInfo"/> class.
		/// </summary>
		/// <param name="drive">The drive.</param>
		/// <param name="filePath">The file path.</param>
		public FileUpdateInfo(Drive drive, Uri filePath)
		{
			Drive = drive;
			FileUri = filePath;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileUpdateInfo"/> class.
		/// </summary>
		/// <param name="drive">The drive.</param>
		/// <param name="filePath">The file path.</param>
		/// <param name="oldFilePath">The old file path.</param>
		public FileUpdateInfo(Drive drive, Uri filePath, Uri oldFilePath)
			: this(drive, filePath)
		{
			// Only rename updates carry an old URI; the two-argument constructor leaves it null.
			OldFileUri = oldFilePath;
		}
	}
}
