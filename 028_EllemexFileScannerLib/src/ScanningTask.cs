/*
 * Base for scanning tasks that stores the library adapter, file system and optional drive they
 * share, and sets a trace mark naming the concrete type whenever one is constructed.
 */
using System;
using Ellemex.Framework.SmmBasics;
using EvdaZa.Diagnostics;
using Ellemex.Framework.MediaLibrary;

namespace Ellemex.FileScannerLib
{
    /// <summary>
    /// Abstract base class for scanning tasks.
    /// </summary>
    public abstract class ScanningTask : Task
    {
        protected LibraryAdapter LibraryAdapter { get; private set; }
        protected IFileSystem FileSystem { get; private set; }
        public Drive Drive { get; private set; }

        /// <summary>
        /// Only libraryAdapter is null-checked here; drive defaults to null and fileSystem is
        /// stored as given, and FileScannerTask checks both itself.
        /// </summary>
        protected ScanningTask(TaskPriority priority, LibraryAdapter libraryAdapter, IFileSystem fileSystem, Drive drive = null)
            : base(priority)
        {
            Trace.SetMark(GetType().FullName + " (.ctor)");

            if (libraryAdapter == null)
            {
                throw new ArgumentNullException("libraryAdapter");
            }

            LibraryAdapter = libraryAdapter;
            Drive = drive;
            FileSystem = fileSystem;
        }
    }
}
