using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Ellemex.Framework.SmmContracts
{
    [ComDefaultInterface(typeof(IThumbnailQuery))]
    [ComVisible(true)]
    [Guid("6C744B05-B91D-4489-8C43-3EC58E2DFCD9")]
    public class ThumbnailQuery : IThumbnailQuery
    {
        /// <summary>
        /// Ctor for COM
        /// </summary>
        public ThumbnailQuery()
        {
            // The COM constructor sets defaults: lazy update, out-of-process extraction, and the
            // Small size alone.
            this.UpdateMode = GmdsUpdate.Lazy;
            this.ExtractionMode = ThumbnailExtraction.OutOfProcess;
            this.Course = GtnpCourse.None;
            this.Sizes = new ThumbnailSize[] { ThumbnailSize.Small };

        }

        /// <summary>
        /// Cctor that takes a mediaobjectId
        /// </summary>
        /// <param name="mediaObjectId"></param>
        /// <param name="fileModificationTimeUtc"></param>
        /// <param name="size"></param>
        /// <param name="updateMode"></param>
        /// <param name="extractionMode"></param>
        public ThumbnailQuery(IMediaObjectId mediaObjectId, DateTime fileModificationTimeUtc, ThumbnailSize size, GmdsUpdate updateMode = GmdsUpdate.Lazy, ThumbnailExtraction extractionMode = ThumbnailExtraction.OutOfProcess)
        {
            this.SourceId = mediaObjectId;
            this.FileModificationTimeUtc = fileModificationTimeUtc;
            // A Local time is converted to UTC. Unspecified and Utc values pass through unchanged.
            if (FileModificationTimeUtc.Kind == DateTimeKind.Local) FileModificationTimeUtc = FileModificationTimeUtc.ToUniversalTime();
            this.UpdateMode = updateMode;
            this.ExtractionMode = extractionMode;
            this.Course = GtnpCourse.None;
            this.Sizes = new ThumbnailSize[] { size };
        }

        public ThumbnailQuery(MediaObjectId mediaObjectId, DateTime fileModificationTimeUtc, ThumbnailSize[] sizes, GmdsUpdate updateMode, ThumbnailExtraction extractionMode = ThumbnailExtraction.OutOfProcess)
        {
            // This overload has no default update mode, which keeps it from being confused with
            // the single-size one.
            if (sizes == null) throw new ArgumentNullException("sizes");
            // The sizes must be distinct and ordered from largest to smallest, so that FirstSize
            // is the largest. Equal neighbours are already rejected by the distinct check.
            if (sizes.Distinct().Count() != sizes.Length) throw new ArgumentException("Sizes must be distinct. They are not.", "sizes");
            for (int i = 0; i < sizes.Length - 1; i++) if (sizes[i] < sizes[i + 1]) throw new ArgumentException("Sizes must be ordered from large to small. They are not.", "sizes");
            this.SourceId = mediaObjectId;
            this.FileModificationTimeUtc = fileModificationTimeUtc;
            if (FileModificationTimeUtc.Kind == DateTimeKind.Local) FileModificationTimeUtc = FileModificationTimeUtc.ToUniversalTime();
            this.UpdateMode = updateMode;
            this.ExtractionMode = extractionMode;
            this.Course = GtnpCourse.None;
            // The caller's array is kept, not copied, so changing it later changes this query.
            this.Sizes = sizes;
        }

        /// <summary>
        /// CCtor that takes another instance and a new thumbnail size
        /// </summary>
        /// <param name="other"></param>
        /// <param name="size"></param>
        public ThumbnailQuery(ThumbnailQuery other, ThumbnailSize size)
        {
            if (other == null) throw new ArgumentNullException("other");
            this.SourceId = other.SourceId;
            // The time is taken as already converted, with no further Kind check.
            this.FileModificationTimeUtc = other.FileModificationTimeUtc;
            this.UpdateMode = other.UpdateMode;
            this.ExtractionMode = other.ExtractionMode;
            this.Course = other.Course;
            // Course is copied along with the other fields, so flags already gathered carry over
            // to the single-size copy.
            this.Sizes = new ThumbnailSize[] { size };

        }

        public IMediaObjectId SourceId { get; set; }
        
        public IEnumerable<ThumbnailSize> Sizes { get; set; }

        /// <summary>
        /// Returns or sets the sizes for this query. Returns always IList<ThumbnailSize> (might be boxed).
        ///
        /// <para>
        /// For COM clients: Collections sent with the IDL attribute "[in] SAFEARRAY(ThumbnailSize)" appear as IList<ThumbnailSize>
        /// here. A safe array returned from .Net appears as SAFEARRAY(...) with BSTRs or IUknowns that must be unboxed to
        /// emulate enumerating an array of ThumbnailSize. You may well re-enumerate this property over and again.
        /// </para>
        /// </summary>
        public System.Collections.IEnumerable ComSizes
        {
            get { return Sizes; }
            set
            {
                // Each COM element is unboxed to a ThumbnailSize; a null value gives an empty
                // list, and a non-enum element throws.
                var newSizes = new List<ThumbnailSize>();
                if (value != null)
                {
                    foreach (object o in value) newSizes.Add((ThumbnailSize)o);
                }
                Sizes = newSizes;
            }
        }

        /// <summary>
        /// Returns the first size
        /// </summary>
        public ThumbnailSize FirstSize
        {
            get
            {
                // Throws when Sizes is empty, as after a null COM assignment, or when Sizes is
                // null.
                return Sizes.First();
            }
        }


        public DateTime FileModificationTimeUtc { get; set; }
        public GmdsUpdate UpdateMode { get; set; }
        public ThumbnailExtraction ExtractionMode { get; set; }
        public GtnpCourse Course { get; set; }


        public override string ToString()
        {
            // Throws when SourceId was never set, as with the COM constructor.
            String a = this.SourceId.ToString() + " " + Course.ToString();
            return a;
        }
    }
}
