/*
 * Abstract lowest-priority scanning task that works through a sequence of FileUpdateInfo items.
 * The constructor rejects a null sequence and takes its enumerator immediately, and subclasses
 * advance it through FileUpdateInfoEnumerator. Dispose runs the base disposal first, then disposes
 * the enumerator and clears it.
 */
using System.Collections.Generic;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.FileScannerLib
{
  /// <summary>
  /// Updates all pictures in the specified scan locations
  /// </summary>
  public abstract class UpdateTask : ScanningTask
  {
    #region Properties

    protected IEnumerator<FileUpdateInfo> FileUpdateInfoEnumerator { get; private set; }

    #endregion

    protected UpdateTask(LibraryAdapter libraryAdapter, IFileSystem fileSystem, Drive drive, IEnumerable<FileUpdateInfo> files)
      : base(TaskPriority.Lowest, libraryAdapter, fileSystem, drive)
    {
      if (files == null)
      {
        throw new System.ArgumentNullException("files");
      }
      // The enumerator is created once, so the sequence is read a single time across the task's
      // steps.
      FileUpdateInfoEnumerator = files.GetEnumerator();
    }
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if (FileUpdateInfoEnumerator != null)
      {
        FileUpdateInfoEnumerator.Dispose();
        FileUpdateInfoEnumerator = null;
      }
    }
  }
}
