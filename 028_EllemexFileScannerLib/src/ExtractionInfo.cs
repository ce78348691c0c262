/*
 * Holds what is needed to extract one file's thumbnail: the library File record, the drive,
 * folder, name and extension pieces of its location, the media folder id, and whether names are
 * stored plain. Uri joins the pieces. MediaObjectId resolves the thumbnail identity on first read
 * and caches it.
 */
using System;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.FileScannerLib
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Bug in CA, this class IS used!")]
    internal class ExtractionInfo
    {
        private MediaObjectId mediaObjectId;

        public Ellemex.Framework.MediaLibrary.File File { get; set; }

        public string DriveName { get; set; }

        public string FolderName { get; set; }

        public string FileName { get; set; }

        public string Extension { get; set; }

        public string Guid { get; set; }

        public long MediaItemFolderId { get; set; }

        public bool IsNamePlain { get; set; }

        public MediaObjectId MediaObjectId
        {
            get
            {
                // A zero folder id never resolves. A null result from GetMediaObjectId is not
                // cached, so the lookup is retried on each later read.
                if ((this.mediaObjectId == null) && this.MediaItemFolderId != 0)
                {
                    this.mediaObjectId = GetMediaObjectId();
                }

                return this.mediaObjectId;
            }
        }

        public Uri Uri
        {
            get
            {
                // The four pieces are joined with nothing added between them, so any separators
                // must already be part of the pieces. The Uri constructor throws if the joined
                // text is not a valid absolute URI.
                return new Uri(this.DriveName + this.FolderName + this.FileName + this.Extension);
            }
        }

        public ThumbnailState ThumbnailState { get; set; }

        private MediaObjectId GetMediaObjectId()
        {
            if (this.MediaItemFolderId == 0)
            {
                return null;
            }

            string fileName = this.FileName + this.Extension;

            // Names that are not plain are stored percent-escaped. For example, "a%20b" plus
            // ".jpg" unescapes to "a b.jpg" before it is mapped.
            if (!this.IsNamePlain)
            {
                try
                {
                    fileName = Uri.UnescapeDataString(fileName);
                }
                catch (UriFormatException e)
                {
                    Trace.TraceWarning("UriFormatException occurs when calling UnescapeDataString from file " + fileName);
                    Trace.TraceWarning(e.StackTrace);
                    // Returning null makes callers treat the file as having no media object id, so
                    // it is skipped.
                    return null;
                }
            }
            return Ellemex.Framework.MediaLibrary.MediaLibrary.ObjectIdPathMapper.GetObjectIdFromWindowsBaseName(
                    this.MediaItemFolderId,
                    fileName);
        }
    }
}
