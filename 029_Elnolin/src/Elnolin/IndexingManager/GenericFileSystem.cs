/*
 * Walks a directory tree reached through COM data-service accessors and turns it into directory
 * and file info objects, and answers existence and drive-readiness queries for URIs.
 * GenericFileSystem is a singleton. Its public GetDirectoriesRecursive opens the root from a URI
 * and hands it to a private lazy iterator, which recurses depth first and yields each directory
 * only after all of its subdirectories, with that directory's files already collected.
 * GenericDirectoryInfo holds the file list, and GenericFileInfo copies name, size, times and
 * attributes when it is built, while its Exists and IsDriveReady call back into the singleton on
 * each read. A COM failure on a single entry mostly means skipping that entry or answering false.
 */
using System;
using System.Collections.Generic;
using Ellemex.FileScannerLib;
using System.Runtime.InteropServices;
using NMDataServicesLib;
using System.IO;
using System.Runtime.Remoting.Channels;
using EvdaZa.Diagnostics;
using Ellemex.MediaLibrary;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.MediaLibrary.Extensions;
using Ellemex.Framework.MediaLibrary.Helper;
using NMCoFoundationLib;
using EvdaZa.Extensions;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.SmmBasics;

namespace Elnolin.IndexingManager
{
    public class GenericFileSystem : IFileSystem
    {
        /// <summary>
        /// Created when the type is first used; GenericFileInfo reads it for its Exists and
        /// IsDriveReady checks.
        /// </summary>
        private static GenericFileSystem instance = new GenericFileSystem();  
  
        static GenericFileSystem()   
        {   
            EvdaZa.Diagnostics.Trace.SetMark(typeof(GenericFileSystem).FullName + " (.cctor)");   
        }  

        private GenericFileSystem()
        {
            EvdaZa.Diagnostics.Trace.SetMark(this.GetType().FullName + " (.ctor)");
        }

        public static GenericFileSystem Instance
        {
            get { return instance; }
        }


        #region IFileSystem Members

        /// <summary>
        /// Lazy: nothing is opened until the caller starts enumerating. A root that fails to open
        /// with a COM error, or opens as null, yields an empty sequence, and any other exception
        /// from opening reaches the enumerating caller.
        /// </summary>
        public IEnumerable<IDirectoryInfo> GetDirectoriesRecursive(Uri rootFolder)
        {
            INMDSDirectory directory = null;
            try
            {   
                directory = UriAccessFactory.OpenUriAs<INMDSDirectory>(rootFolder);
            }
            catch (Exception e)
            {   
                if (e.IsComException())
                {   
                    yield break;
                }
                else
                {
                    throw;
                }
            }

            if (directory == null)
            {
                yield break;
            }

            IEnumerable<IDirectoryInfo> directories = null;

            try
            {
                // From here the opened root belongs to the private iterator, which releases it in
                // its finally when enumeration ends.
                directories = GetDirectoriesRecursive(directory);
            }
            catch (FileNotFoundException)
            {
                // drive was removed
                System.Diagnostics.Trace.Fail("GetDirectoriesRecursive encounter FileNotFoundException, maybe device was removed.");
            }

            if (directories != null)
            {
                foreach (IDirectoryInfo info in directories)
                {
                    yield return info;
                }
            }
           

            yield break;
        }

        /// <summary>
        /// Yields in post-order: for a root R with child A that holds A1, the order is A1, A, R.
        /// Files are added to the current info while its children are scanned, so each directory's
        /// file list is complete when it is yielded. Takes ownership of the passed directory and
        /// releases it when the enumeration finishes or is disposed.
        /// </summary>
        private static IEnumerable<IDirectoryInfo> GetDirectoriesRecursive(INMDSDirectory directory)
        {
            try
            {
                GenericDirectoryInfo info = null;

                INMCFStringEnumerator childEnumerator = null;
                try
                {
                    info = new GenericDirectoryInfo(directory);
                    // If this folder cannot be read (IO, COM or SMM COM error here), nothing is
                    // yielded for it, not even its own info, so its whole subtree is left out;
                    // other errors propagate.
                    childEnumerator = directory.EnumChildrenIds(0);
                }
                catch (Exception e)
                {
                    if (e.IsIORelatedException() || e.IsComException() || e.IsSmmComException())
                    {
                        // can't really read the folder... so ignore it
                        yield break;
                    }
                    else
                    {
                        throw;
                    }
                }

                if (childEnumerator != null)
                {
                    while (childEnumerator.MoveNext())
                    {
                        string childEntryId = childEnumerator.GetCurrent();
                        bool isDirectory = false;

                        INMDSDirEntryBasicInfo basicInfo = null;
                        try
                        {
                            // Opens the child's basic info only to read its attributes; the
                            // finally below releases it on every path, including the continue for
                            // unreadable children.
                            basicInfo = UriAccessFactory.GetAccessorForId<INMDSDirEntryBasicInfo>(directory, childEntryId);
                            // The directory flag decides whether the child is recursed into or
                            // recorded as a file of the current directory.
                            isDirectory = ((NMDataServicesEntryAttributes)basicInfo.GetAttributes() & NMDataServicesEntryAttributes.EntryDirectory) != 0;
                        }
                        catch (Exception exception)
                        {
                            if (exception.IsIORelatedException() || exception.IsComException())
                            {
                                // skip problematic folders chidlren (STACTIVXDLL-5000)
                                continue; 
                            }
                            else
                            {
                                throw;
                            }
                        }
                        finally
                        {
                            if (basicInfo != null)
                            {
                                Marshal.ReleaseComObject(basicInfo);
                            }
                        }

                        if (isDirectory == true)
                        {
                            INMDSDirectory childDir = null;
                            try
                            {
                                // A second accessor for the same id, this time as a directory,
                                // which the recursive call then owns.
                                childDir = UriAccessFactory.GetAccessorForId<INMDSDirectory>(directory, childEntryId);
                            }
                            catch (Exception e)
                            {
                                if (e.IsIORelatedException() || e.IsComException())
                                {
                                    // skip problematic folders chidlren (STACTIVXDLL-5000)
                                    continue;
                                }
                                else
                                {
                                    throw;
                                }
                            }

                            if (childDir == null)
                            {
                                // hack, sdk bug
                                continue;
                            }

                            // The recursive call takes the child directory over and releases it in
                            // its own finally, after its whole subtree has been enumerated, and also
                            // if the caller stops iterating early, because disposing this iterator
                            // disposes the inner one.
                            foreach (IDirectoryInfo dirInfo in GetDirectoriesRecursive(childDir))
                            {
                                yield return dirInfo;
                            }
                        }
                        else
                        {
                            // Children without the directory flag become files of this directory;
                            // AddFile leaves out those it cannot read.
                            info.AddFile(directory, childEntryId);
                        }
                    }
                }

                // hack, its hard to figure out what's the current directory of the enumerator
                yield return info;

                if (childEnumerator != null)
                {
                    Marshal.ReleaseComObject(childEnumerator);
                }
            }
            finally
            {
                // Runs both when enumeration completes and when an enumerating foreach is left
                // early, because disposing the iterator executes its pending finally blocks.
                if (directory != null)
                {
                    Marshal.ReleaseComObject(directory);
                }
            }
        }


        public Uri GetDirectoryName(Uri uri)
        {
            return new Uri(uri,new Uri(".", UriKind.Relative));
        }

        public string GetLocalizedFolderName(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            // Path.GetFileName returns what follows the last separator, so the trailing slash is
            // stripped first; an AbsolutePath of /C:/a/b/ yields b.
            return Path.GetFileName(uri.AbsolutePath.RemoveTrailingAltDirectorySeparator());
        }

        /// <summary>
        /// True only when the entry opens and carries the directory flag; a COM error or a null
        /// accessor gives false, and other exceptions propagate.
        /// </summary>
        public bool DirectoryExists(Uri uri)
        {
            try
            {
                INMDSDirEntryBasicInfo basicInfo = UriAccessFactory.OpenUriAs<INMDSDirEntryBasicInfo>(uri);
                if (basicInfo != null)
                {
                    NMDataServicesEntryAttributes attributes = (NMDataServicesEntryAttributes)basicInfo.GetAttributes();
                    return NMDataServicesEntryAttributes.EntryDirectory == (attributes & NMDataServicesEntryAttributes.EntryDirectory);
                }
            }
            catch (Exception e)
            {
                if (e.IsComException() == false)
                {
                    throw;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirror of DirectoryExists: any entry that opens without the directory flag counts as a
        /// file, and COM errors give false.
        /// </summary>
        public bool FileExists(Uri uri)
        {
            try
            {
                INMDSDirEntryBasicInfo basicInfo = UriAccessFactory.OpenUriAs<INMDSDirEntryBasicInfo>(uri);
                if (basicInfo != null)
                {
                    NMDataServicesEntryAttributes attributes = (NMDataServicesEntryAttributes)basicInfo.GetAttributes();
                    return NMDataServicesEntryAttributes.EntryDirectory != (attributes & NMDataServicesEntryAttributes.EntryDirectory);
                }
            }
            catch (Exception e)
            {
                if (e.IsComException() == false)
                {
                    throw;
                }
            }

            return false;
        }



        /// <summary>
        /// Builds the info straight from the URI, so size, times and attributes are read at this
        /// call.
        /// </summary>
        public IFileInfo GetFileInfo(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            try
            {
                return new GenericFileInfo(uri);   
            }
            catch (Exception e)
            {
                if (e.IsComException() == false && e.IsSmmComException() == false && e.IsIORelatedException() == true)
                {
                    throw;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false for every URI.
        /// </summary>
        public bool IsInSystemFolder(Uri uri)
        {
            return false;
        }

        public bool IsDriveReady(Uri uri)
        {   
            if (uri == null)  
            {   
                throw new ArgumentNullException("uri");   
            }   

            INMDSDirEntrySourceInfo info = null;
            string uriString = uri.GetLeftPart(UriPartial.Authority);
            try
            {
                info = UriAccessFactory.OpenUriAs<INMDSDirEntrySourceInfo>(new Uri(uriString));
                info.GetUri();
            }
            catch (Exception e)
            {
                // COMException thrown when device not present
                if (e.IsComException())
                {
                    return false;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                if (info != null)
                {
                    Marshal.ReleaseComObject(info);
                }
            }

            return true;
        }

        #endregion
    }

    /// <summary>
    /// Collects one folder's files during the recursive walk; Uri and Name are fixed at
    /// construction from the directory's own source info.
    /// </summary>
    class GenericDirectoryInfo : IDirectoryInfo
    {
        private List<IFileInfo> files = new List<IFileInfo>();

        public GenericDirectoryInfo(INMDSDirectory directory)
        {
            // A null entry id asks for the source info of the directory itself rather than of a
            // child.
            INMDSDirEntrySourceInfo info = UriAccessFactory.GetAccessorForId<INMDSDirEntrySourceInfo>(directory, null);
            string uri = info.GetUri();

            Uri = new Uri(uri.AddTrailingAltDirectorySeparator());
            Name = LibraryPathHelper.GetFolderNamePart(Uri);
        }

        /// <summary>
        /// Files whose accessors fail with COM, SMM COM or IO errors are left out of the list;
        /// other exceptions propagate into the walk.
        /// </summary>
        public void AddFile(INMDSDirectory directory, string entryId)
        {
            try
            {
                files.Add(new GenericFileInfo(directory, entryId));
            }
            catch (Exception e)
            {
                if (e.IsComException() == false && e.IsSmmComException() == false && e.IsIORelatedException() == false)
                {
                    throw;
                }
            }
        }

        #region IDirectoryInfo Members

        public Uri Uri
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the list itself, not a copy, so files added later also show up in it.
        /// </summary>
        public IEnumerable<IFileInfo> GetFiles()
        {
            // by doing the same, we have a synced dotnet enumerator, if 
            // we would iterate over the com one, the dotnet one will
            // not have moved on already... so do the copy here
            return files;
        }

        #endregion
    }


    /// <summary>
    /// Takes a snapshot at construction, built either from a URI or from a parent directory plus an
    /// entry id; only Exists and IsDriveReady query the file system again on each read.
    /// </summary>
    class GenericFileInfo : IFileInfo
    {
        public GenericFileInfo(Uri fileUri)
        {
            INMDSDirEntryBasicInfo basicInfo = UriAccessFactory.OpenUriAs<INMDSDirEntryBasicInfo>(fileUri);
            INMDSDirEntrySourceInfo sourceInfo = UriAccessFactory.OpenUriAs<INMDSDirEntrySourceInfo>(fileUri);

            Initialize(basicInfo, sourceInfo);
        }

        public GenericFileInfo(INMDSDirectory directory, string entryId)
        {
            INMDSDirEntryBasicInfo basicInfo = UriAccessFactory.GetAccessorForId<INMDSDirEntryBasicInfo>(directory, entryId);
            INMDSDirEntrySourceInfo sourceInfo = UriAccessFactory.GetAccessorForId<INMDSDirEntrySourceInfo>(directory, entryId);

            Initialize(basicInfo, sourceInfo);
        }

        private void Initialize(INMDSDirEntryBasicInfo basicInfo, INMDSDirEntrySourceInfo sourceInfo)
        {
            string uri = sourceInfo.GetUri();
            Uri = new Uri(uri.RemoveAnyTrailingDirectorySeparator());

            Extension = LibraryPathHelper.GetExtensionPart(Uri);
            // Name is the file name part followed by Extension.
            Name = LibraryPathHelper.GetFileNamePart(Uri) + Extension;

            NMDSInt64 size = basicInfo.GetFileSize();
            unchecked
            {
                // The low half is cast to uint so it is not sign-extended: lLow = -1 and lHigh = 1
                // give 4294967295 + 4294967296 = 8589934591 bytes, whereas a signed low half would
                // subtract one instead.
                Length = (uint)size.lLow + ((long)size.lHigh << 32);
            }

            NMDSTimeStamp timeInit;
            NMDSTimeStamp lastWriteTime;
            NMDSTimeStamp lastAccessTime;
            basicInfo.GetFileTimes(out timeInit, out lastWriteTime, out lastAccessTime);
            try
            {
                // The two halves form a 64-bit FILETIME count, with the same uint cast on the low
                // half. Values that FromFileTimeUtc rejects, such as negative ones, fall back to
                // default(DateTime), which is DateTime.MinValue, instead of failing the whole
                // file.
                LastWriteTimeUtc = DateTime.FromFileTimeUtc(((long)lastWriteTime.lHigh << 32) + (uint)lastWriteTime.lLow);
            }
            catch (ArgumentOutOfRangeException)
            {
                LastWriteTimeUtc = default(DateTime);
            }
            try
            {
                CreationTimeUtc = DateTime.FromFileTimeUtc(((long)timeInit.lHigh << 32) + (uint)timeInit.lLow);
            }
            catch (ArgumentOutOfRangeException)
            {
                CreationTimeUtc = default(DateTime);
            }

            NMDataServicesEntryAttributes fileAttributes = (NMDataServicesEntryAttributes)(basicInfo.GetAttributes());
            // True when either the hidden or the system bit is set.
            IsSystemOrHidden = 0 != (fileAttributes & (NMDataServicesEntryAttributes.EntryHidden | NMDataServicesEntryAttributes.EntrySystem));
        }


        public Uri Uri
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string Extension
        {
            get;
            private set;
        }

        public long Length
        {
            get;
            private set;
        }


        /// <summary>
        /// Asks the file system on each read, so it reflects the current state rather than the
        /// snapshot.
        /// </summary>
        public bool Exists
        {
            get { return GenericFileSystem.Instance.FileExists(Uri); }
        }

        public DateTime LastWriteTimeUtc
        {
            get;
            private set;
        }

        public DateTime CreationTimeUtc
        {
            get;
            private set;
        }

        public bool IsSystemOrHidden
        {
            get;
            private set;
        }

        /// <summary>
        /// This file system offers no deletion; every call throws.
        /// </summary>
        public void Delete()
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Probes the device behind this file's URI on each read.
        /// </summary>
        public bool IsDriveReady
        {
            get { return GenericFileSystem.Instance.IsDriveReady(Uri); }
        }
    }
}
