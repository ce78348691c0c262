namespace EvdaZa {
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows;
	using System.Windows.Interop;
	using Ellemex.Framework.SmmBasics;
	using Ellemex.Framework.Toolkit;
	using EvdaZa.Extensions;
	using NMDataServicesLib;
	using Environment = System.Environment;

	/// <summary>
	/// Implements several file operations which are not implemented by .net.
	/// </summary>
	/// <remarks>
	/// <para>Methods located in this class retry to access a file as long as a plain <see cref="IOException"/> occurs.
	/// They retry once per 100ms until the <see cref="Timeout"/> is exceeded.</para>
	/// 
	/// <para>No retry is made if the file is read only. In this case the exception is expected by the user of this class.</para>
	/// 
	/// <para>Retrying stops as soon as the application exits.</para>
	/// 
	/// <para>A sharing violation when opening a file is retried once regardless of the timeout.</para>
	/// </remarks>
	public static class FileOperations {
		/// <summary>
		/// Manual reset: once set at exit it stays set, so every later wait returns at once and all
		/// pending and future retries stop.
		/// </summary>
		private static EventWaitHandle terminating = new EventWaitHandle(false, EventResetMode.ManualReset);
		/// <summary>
		/// No validation on set. With zero or a negative value a plain IOException is rethrown on
		/// its first occurrence, apart from the one sharing-violation retry in Open.
		/// </summary>
		private static TimeSpan timeout = TimeSpan.FromSeconds(5);

		#region public TimeSpan Timeout { get; set; }

		/// <summary>TimeOut when trying to access a file. Defaults to 5s. Also see <see cref="FileOperations"/>.</summary>
		public static TimeSpan Timeout {
			get { return timeout; }
			set { timeout = value; }
		}

		#endregion

		#region public FileOperations()

		/// <summary>
		/// The Exit handler is attached through the dispatcher, not directly. Without a current
		/// Application nothing is attached, terminating is never set, and retries run until the
		/// timeout.
		/// </summary>
		static FileOperations() {
			Diagnostics.Trace.SetMark(typeof(FileOperations).FullName + " (.cctor)");

			var app = Application.Current;
			if (app != null) {
				app.Dispatcher.BeginInvoke(new Action(() => app.Exit += (sender, e) => terminating.Set()));
			}
		}

		#endregion		

		#region public static FileStream OpenRead(string fileName)

		/// <summary>Open file for reading.</summary>
		/// <param name="fileName">file name</param>
		/// <returns>result</returns>
		public static FileStream OpenRead(string fileName) {
			return Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
		}

		#endregion

		#region public static FileStream Open(string fileName, FileMode mode, FileAccess access, FileShare share)

		/// <summary>Open file. Force mode and access.</summary>
		/// <param name="fileName">file name</param>
		/// <param name="mode">FileMode</param>
		/// <param name="access">FileAccess</param>
		/// <param name="share">FileShare</param>
		/// <returns>File</returns>
		[SuppressMessage(
			"Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
		public static FileStream Open(string fileName, FileMode mode, FileAccess access, FileShare share) {
			// One deadline for the whole call, fixed before the first attempt, not per attempt.
			DateTime timeoutExpiration = DateTime.Now + Timeout;
			int shareViolations = 0;

			while (true) {
				try {
					return OpenFile(fileName, mode, access, share);
				} catch (IOException e) {
					int error = Marshal.GetLastWin32Error();
					// This check comes before the timeout test, so one sharing violation always
					// gets one more attempt after 100ms, even once the deadline has passed.
					if (error == NativeMethods.ERROR_SHARING_VIOLATION && shareViolations < 1) {
						// WaitOne acts as the 100ms pause and the exit check in one; it returns
						// true only when the application is exiting.
						if (terminating.WaitOne(100)) {
							throw;
						}

						shareViolations++;
						continue;
					}

					// Only a plain IOException is retried. Derived types such as
					// FileNotFoundException or DirectoryNotFoundException are rethrown at once.
					if (e.GetType().IsSubclassOf(typeof(IOException))) {
						throw;
					}

					if (DateTime.Now > timeoutExpiration) {
						throw;
					}

					// The read-only check applies only when writing; a read-only file can still be
					// opened for reading, so read failures keep retrying.
					if (access != FileAccess.Read && IsLocalFileReadOnly(fileName)) {
						throw;
					}

					if (terminating.WaitOne(100)) {
						throw;
					}
				}
			}
		}

		private static FileStream OpenFile(string fileName, FileMode mode, FileAccess access, FileShare share) {
			return new FileStream(fileName, mode, access, share);
		}

		#endregion

		#region public static void Copy(string sourceFileName, string destFileName)

		/// <summary>File.Copy overload.</summary>
		/// <param name="sourceFileName"></param>
		/// <param name="destFileName"></param>
		[SuppressMessage(
			"Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Use same terms as File.Copy",
			MessageId = "dest")]
		public static void Copy(string sourceFileName, string destFileName) {
			Copy(sourceFileName, destFileName, false);
		}

		#endregion

		#region public static void Copy(string sourceFileName, string destFileName, bool overwrite)

		/// <summary>File.Copy overload..</summary>
		/// <param name="sourceFileName"></param>
		/// <param name="destFileName"></param>
		/// <param name="overwrite"></param>
		[SuppressMessage(
			"Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Use same terms as File.Copy",
			MessageId = "dest")]
		public static void Copy(string sourceFileName, string destFileName, bool overwrite) {
			DateTime timeoutExpiration = DateTime.Now + Timeout;

			var isTerminating = false;
			// isTerminating is never set, so the loop ends only by return or throw.
			while (!isTerminating) {
				try {
					File.Copy(sourceFileName, destFileName, overwrite);
					return;
				} catch (IOException e) {
					if (e.GetType().IsSubclassOf(typeof(IOException))) {
						throw;
					}

					if (DateTime.Now > timeoutExpiration) {
						throw;
					}

					// Checks the destination, since only the target of the copy can block it by
					// being read-only.
					if (IsLocalFileReadOnly(destFileName)) {
						throw;
					}

					if (terminating.WaitOne(100)) {
						throw;
					}
				}
			}
		}

		#endregion

		#region public static void Copy(Stream source, Stream destination)

		/// <summary>
		/// Copy the data of one stream to another.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public static void Copy(Stream source, Stream destination) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (destination == null) {
				throw new ArgumentNullException("destination");
			}

			// Copies from the current position of source to the current position of destination
			// until Read returns 0. Neither stream is flushed, rewound or closed.
			var buffer = new byte[4096];
			int bytesRead;
			while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0) {
				destination.Write(buffer, 0, bytesRead);
			}
		}

		#endregion

		#region public static void Delete(string path)

		/// <summary>File.delete wrapper.</summary>
		/// <param name="path">Full path to file that will be deleted.</param>
		public static void Delete(string path) {
			DateTime timeoutExpiration = DateTime.Now + Timeout;

			var isTerminating = false;
			// The loop ends only by return or throw; the retry rules match Open without the
			// sharing-violation retry.
			while (!isTerminating) {
				try {
					File.Delete(path);
					return;
				} catch (IOException e) {
					if (e.GetType().IsSubclassOf(typeof(IOException))) {
						throw;
					}

					if (DateTime.Now > timeoutExpiration) {
						throw;
					}

					if (IsLocalFileReadOnly(path)) {
						throw;
					}

					if (terminating.WaitOne(100)) {
						throw;
					}
				}
			}
		}

		#endregion

		#region public static bool Exists(string path)

		/// <summary>Wrapper for File.Exists.</summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool Exists(string path) {
			return File.Exists(path);
		}

		#endregion

		#region private static bool CheckReadOnly(string path)

		/// <summary>
		/// The System attribute counts as read-only too. If the attributes cannot be read because
		/// of an IO-related exception, the file is reported as not read-only, so the caller keeps
		/// retrying.
		/// </summary>
		private static bool IsLocalFileReadOnly(string fileName) {
			try {
				const FileAttributes ReadOnlyOrSystem = FileAttributes.ReadOnly | FileAttributes.System;
				bool isReadOnly = (File.GetAttributes(fileName) & ReadOnlyOrSystem) != 0;
				return isReadOnly;
			} catch (Exception ex) {
				if (!ex.IsIORelatedException()) {
					throw;
				}
			}

			return false;
		}

		#endregion

		#region public static bool IsReadOnly(Uri uri)

		/// <summary>Check if the specified uri points to a read only file.</summary>
		/// <param name="uri">Uri which points to the file</param>
		/// <returns>true if read only</returns>
		public static bool IsReadOnly(Uri uri) {
			if (uri == null) {
				throw new ArgumentNullException("uri");
			}

			if (uri.IsFile) {
				// is local file.
				return IsLocalFileReadOnly(uri.LocalPath);
			}

			// Is remote file use iDirEntryBasic to check.
			const FileAttributes DirectoryOrTemporary = FileAttributes.Directory | FileAttributes.Temporary;
			var dirEntry = UriAccessFactory.OpenUriAs<INMDSDirEntryBasicInfo>(uri);
			if (dirEntry != null) {
				int attributes = (int)dirEntry.GetAttributes();
				if ((attributes & (int)FileAttributes.ReadOnly) != 0) {
					return ((attributes & (int)DirectoryOrTemporary) == 0);
				}

				return false;
			}

			return false;
		}

		#endregion

		#region public static bool WithReadLock(FileInfo fileInfo, Action action)

		/// <summary>Perform an action while having a read lock on a stream on a file.</summary>
		/// <param name="fileInfo">FileInfo object of the file to process.</param>
		/// <param name="action">Action to perform.</param>
		/// <returns>True to indicate that the action was successfully performed.</returns>
		public static bool WithReadLock(FileInfo fileInfo, Action action) {
			// Returns false rather than throwing when the file cannot be opened, whether from a
			// derived IOException, timeout, exit or missing access. Null arguments still throw.
			if (fileInfo == null) {
				throw new ArgumentNullException("fileInfo");
			}

			if (action == null) {
				throw new ArgumentNullException("action");
			}

			Stream stream = null;
			try {
				DateTime timeoutExpiration = DateTime.Now + Timeout;
				
				var isTerminating = false;
				while (!isTerminating) {
					try {
						// FileInfo.OpenRead shares for reading only, so writers are blocked while
						// action runs.
						stream = fileInfo.OpenRead();
						isTerminating = true;
					} catch (IOException e) {
						if (e.GetType().IsSubclassOf(typeof(IOException))) {
							return false;
						}

						if (DateTime.Now > timeoutExpiration) {
							return false;
						}
						
						if (terminating.WaitOne(100)) {
							return false;
						}
					} catch (UnauthorizedAccessException) {
						return false;
					}
				}

				action();
				return true;
			} finally {
				if (stream != null) {
					stream.Close();
				}
			}
		}

		#endregion

		#region public static bool IsDriveReady(string path)

		/// <summary>Check if the associated drive (drive letter) is ready.</summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool IsDriveReady(string path) {
			try {
				// DriveInfo throws ArgumentException for a path without a drive letter, such as a
				// UNC path; that case reports false.
				var driveInfo = new DriveInfo(path);
				return driveInfo.IsReady;
			} catch (ArgumentException) {
				// "path" is not a valid drive (path)
			}

			return false;
		}

		#endregion

		#region public static bool SHFileRename(string source, string destination)

		/// <summary>Renames a file.</summary>
		/// <param name="source">Path to the source file</param>
		/// <param name="destination">Path to the destination file</param>
		/// <returns>If the file could be renamed it returns Trues, else False</returns>
		/// <exception cref="ArgumentNullException">The Sourcefile or the Destinationfile is null</exception>
		public static bool SHFileRename(string source, string destination) {
			// The thread check comes before the argument checks, so a call from another thread
			// returns false even with null arguments.
			if (!Application.Current.Dispatcher.CheckAccess()) {
				System.Diagnostics.Trace.TraceError("SHFileRename must be called from main thread!");
				return false;
			}

			var mw = Application.Current.MainWindow;
			if (mw == null) {
				return false;
			}

			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (destination == null) {
				throw new ArgumentNullException("destination");
			}

			// SHFileOperation takes a list of paths ended by an extra null character, hence two
			// trailing '\0' after the single path.
			var from = new System.Text.StringBuilder();
			from.Append(source);
			from.Append('\0');
			from.Append('\0');

			var to = new System.Text.StringBuilder();
			to.Append(destination);
			to.Append('\0');
			to.Append('\0');

			var fileop = new NativeMethods.SHFILEOPSTRUCT {
													  wFunc = NativeMethods.FO_RENAME,
													  pFrom = from.ToString(),
													  pTo = to.ToString(),
													  fFlags = NativeMethods.FOF_SILENT,
													  hwnd = new WindowInteropHelper(mw).Handle,
												  };

			mw.EnableWindow(false);
			var result = (NativeMethods.SHFileOperation(ref fileop) == 0);
			mw.EnableWindow(true);

			// A rename aborted in the shell counts as failure even when SHFileOperation returned
			// 0.
			if (fileop.fAnyOperationsAborted) {
				result = false;
			}

			return result;
		}

		#endregion

		#region public static string CreateUniqueTempFile(string path, string prefix)

		/// <summary>Create a unique path for a temporary file.</summary>
		/// <param name="folder">Folder to create file in.</param>
		/// <param name="prefix">Prefix.</param>
		/// <param name="extension">Extension.</param>
		/// <returns>Path of new temporary file.</returns>
		public static string CreateTempFilePath(string folder, string prefix, string extension) {
			// extension is given without the dot. Example: folder "C:\Temp", prefix "mh",
			// extension "tmp" gives "C:\Temp\mh_" + a 36-character GUID + ".tmp".
			return Path.Combine(folder, prefix + "_" + Guid.NewGuid() + "." + extension);
		}

		/// <summary>Create a temporary file which name is unique.</summary>
		/// <param name="folder">Folder to create file in.</param>
		/// <param name="prefix">Prefix.</param>
		/// <param name="extension">Extension.</param>
		/// <returns>Path of new temporary file.</returns>
		public static string CreateUniqueTempFile(string folder, string prefix, string extension) {
			try {
				string path = CreateTempFilePath(folder, prefix, extension);
				// CreateNew fails if the name already exists. The empty file is left on disk and
				// the caller must delete it.
				using (File.Open(path, FileMode.CreateNew, FileAccess.ReadWrite)) {
					// Nothing to do here.

					return path;
				}
			} catch (Exception ex) {
				// An IO-related failure yields string.Empty instead of a path; other exceptions
				// propagate.
				if (ex.IsIORelatedException()) {
					return string.Empty;
				}

				throw;
			}
		}

		/// <summary>Check if <paramref name="folder"/> has read write access.</summary>
		/// <param name="folder">Path to folder.</param>
		/// <returns>True if  <paramref name="folder"/> has read write access.</returns>
		public static bool CheckFolderReadWriteAccess(string folder) {
			try {
				// Probes access by creating and then deleting a real file in folder.
				string testFileName = CreateUniqueTempFile(folder, "mh", "tmp");
				if (string.IsNullOrWhiteSpace(testFileName)) {
					// Path is invalid, we assume that the path is invalid or does not have sufficient rights. 
					return false;
				}

				File.Delete(testFileName);
				return true;
			} catch (Exception ex) {
				if (ex.IsIORelatedException()) {
					return false;
				}

				// Other exceptions are not expected.

				throw;
			}
		}

		#endregion
	}
}
