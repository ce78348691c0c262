/*
 * Holds the metadata of one media object: a general property container, an ordered list of
 * per-stream containers, and bookkeeping about extraction (keys already tried, the source of each
 * property, poison and license flags, file time and size). The instance returns itself for both
 * its database-info and extraction-info views. Setters and mutators of the bookkeeping OR a bit
 * into ChangedEntyries, and DataReady resets them all to None. The stream list, extracted keys and
 * source types are guarded by lockSetData, while GeneralMetadata, FileModificationTime and Size
 * are read and written without it. Combine merges another instance into this one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmBasics.Extensions;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.GlobalMetadataStore
{
	[SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseHungarianNotation", Justification = "Reviewed. Suppression is OK here.")]
	internal class ObjectMetadata : IObjectMetadata, IMediaObjectExtractionInfo, IMediaObjectDatabaseInfo
	{
		private const int INVALID_EXTRACTORVERSION = -1;

		private bool isDeleted = false;
		private long lastChangeIndex;
		private bool isPoisoned = false;
		private bool isLimitedByLicense = false;
		private IPropertyContainer generalMetadata = new PropertyContainer();
		private List<IPropertyContainer> streamMetadata = new List<IPropertyContainer>();
		private HashSet<IPropertyKey> extractedFields = new HashSet<IPropertyKey>();
		private Dictionary<IPropertyKey, PropertySource> sourceTypes = new Dictionary<IPropertyKey, PropertySource>();
		private HashSet<IPropertyKey> deletedFields = new HashSet<IPropertyKey>();
		/// <summary>
		/// Shared by every locked member here; AddHasPropertyBeenTriedToExtract takes the other
		/// instance's lock first and then this one.
		/// </summary>
		private object lockSetData = new object();
		private DateTime fileModificationTime = new DateTime();
		/// <summary>
		/// Stays -1 until Size is assigned.
		/// </summary>
		private long size = -1;

		/// <summary>
		/// A bit set of the parts changed since the last DataReady call; the FileModificationTime
		/// and Size setters update it outside the lock.
		/// </summary>
		internal ChangedEntries ChangedEntyries { get; set; }
		internal long PKMediaObject { get; set; }

		[Flags]
		internal enum ChangedEntries
		{
			None = 0x0,
			ExtractedFields = 0x02,
			IsPoisioned = 0x04,
			IsLimitedByLicense = 0x08,
			SourceType = 0x10,
			FileModificationTime = 0x20,
			Size = 0x40,
			/// <summary>
			/// Combines every flag above.
			/// </summary>
			All = ExtractedFields | IsPoisioned | IsLimitedByLicense | SourceType | FileModificationTime | Size,
		}

		public ObjectMetadata()
		{
			ChangedEntyries = ChangedEntries.None;
		}

		/// <summary>
		/// With setChangedFlags false the result is still FileModificationTime, not None, because
		/// the property setter below ORs that bit in; with true it ends up as everything except
		/// Size.
		/// </summary>
		public ObjectMetadata(DateTime fileModificationTime, long lastChangeIndex, bool setChangedFlags = false)
		{
			if (setChangedFlags)
			{
				ChangedEntyries |= ChangedEntries.ExtractedFields | ChangedEntries.IsPoisioned |
									ChangedEntries.IsLimitedByLicense | ChangedEntries.SourceType;
			}
			else
			{
				ChangedEntyries = ChangedEntries.None;
			}

			FileModificationTime = fileModificationTime;
			LastChangeIndex = lastChangeIndex;
		}

		#region IObjectMetadata interface
		/// <inheritdoc />
		public IPropertyContainer GeneralMetadata
		{
			get
			{
				return this.generalMetadata;
			}

			internal set
			{
				this.generalMetadata = value;
			}
		}

		/// <inheritdoc />
		public IPropertyContainer GetStreamMetadata(int streamNumber)
		{
			lock (lockSetData)
			{
				return this.streamMetadata[streamNumber];
			}
		}

		/// <inheritdoc />
		public int StreamCount
		{
			get
			{
				lock (lockSetData)
				{
					return this.streamMetadata.Count;
				}
			}
		}

		/// <inheritdoc />
		public void AppendStream(IPropertyContainer container)
		{
			lock (lockSetData)
			{
				this.streamMetadata.Add(container);
			}
		}

		/// <inheritdoc />
		public void InsertStream(IPropertyContainer streamContainer, int index)
		{
			lock (lockSetData)
			{
				this.streamMetadata.Insert(index, streamContainer);
			}
		}

		/// <inheritdoc />
		public void RemoveStream(int index)
		{
			lock (lockSetData)
			{
				this.streamMetadata.RemoveAt(index);
			}
		}

		/// <inheritdoc />
		public IMediaObjectDatabaseInfo DatabaseInfo { get { return this; } }

		/// <inheritdoc />
		public IMediaObjectExtractionInfo ExtractionInfo { get { return this; } }

		/// <inheritdoc />
		public bool IsEmpty
		{
			get
			{
				// Counts only the number of streams, so a single empty stream container makes this
				// false.
				return this.generalMetadata.IsEmpty && this.StreamCount == 0;
			}
		}

		/// <inheritdoc />
		public bool HasProperty(IPropertyKey key)
		{
			// Each stream is fetched under its own lock acquisition, so streams added or removed
			// by another thread during the loop can be missed or cause an index error.
			if (this.GeneralMetadata.HasProperty(key))
			{
				return true;
			}

			for (int i = 0; i < this.StreamCount; i++)
			{
				if (this.GetStreamMetadata(i).HasProperty(key))
				{
					return true;
				}
			}

			return false;
		}

		public override string ToString()
		{
			// For two streams the result reads "General Metadata:\n<general>\nStream
			// 0:\n<s0>\nStream 1:\n<s1>".
			string result = "General Metadata:\n";

			result += this.GeneralMetadata;
			for (int i = 0; i < this.StreamCount; i++)
			{
				result += "\nStream " + i + ":\n";
				result += this.GetStreamMetadata(i);
			}

			return result;
		}
		#endregion

		#region IMediaObjectDatabaseInfo interface
		/// <inheritdoc />
		public bool IsDeleted
		{
			get
			{
				return isDeleted;
			}

			internal set
			{
				this.isDeleted = value;
			}
		}

		/// <inheritdoc />
		public long LastChangeIndex
		{
			get
			{
				return lastChangeIndex;
			}

			internal set
			{
				this.lastChangeIndex = value;
			}
		}
		#endregion

		#region IMediaObjectExtractionInfo interface
		/// <inheritdoc />
		public bool GetHasPropertyBeenTriedToExtract(IPropertyKey key)
		{
			lock (lockSetData)
			{
				return this.extractedFields.Contains(key);
			}
		}

		/// <inheritdoc />
		public void SetHasPropertyBeenTriedToExtract(IPropertyKey key)
		{
			lock (lockSetData)
			{
				this.extractedFields.Add(key);
				// The flag is set even when the key was already present.
				this.ChangedEntyries |= ChangedEntries.ExtractedFields;
			}
		}

		/// <inheritdoc />
		public void AddHasPropertyBeenTriedToExtract(IMediaObjectExtractionInfo other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			var otherMetadata = other as ObjectMetadata;

			if (otherMetadata == null)
			{
				throw new NotImplementedException("AddHasPropertyBeenTriedToExtract not implemented for IMediaObjectExtractionInfo other than ObjectMetadata");
			}

			// Both locks are held so the other instance's key set cannot change while it is
			// copied.
			lock (otherMetadata.lockSetData)
			{
				lock (lockSetData)
				{
					foreach (var field in otherMetadata.ExtractedFields)
					{
						this.extractedFields.Add(field);
					}

					this.ChangedEntyries |= ChangedEntries.ExtractedFields;
				}
			}
		}

		/// <inheritdoc />
		public void ClearHasPropertyBeenTriedToExtract()
		{
			lock (lockSetData)
			{
				this.extractedFields.Clear();
				this.ChangedEntyries |= ChangedEntries.ExtractedFields;
			}
		}

		/// <inheritdoc />
		public bool RemoveHasPropertyBeenTriedToExtract(IPropertyKey key)
		{
			bool result = false;

			lock (lockSetData)
			{
				// Only an actual removal marks ExtractedFields as changed; a missing key returns
				// false and leaves the flags alone.
				if (this.extractedFields.Contains(key))
				{
					this.extractedFields.Remove(key);
					this.ChangedEntyries |= ChangedEntries.ExtractedFields;
					result = true;
				}
			}

			return result;
		}

		/// <inheritdoc />
		public PropertySource GetPropertySourceType(IPropertyKey key)
		{
			lock (lockSetData)
			{
				PropertySource sourceType;
				// A key with no recorded source reads as Unknown; nothing is stored for it.
				if (!this.sourceTypes.TryGetValue(key, out sourceType))
				{
					sourceType = PropertySource.Unknown;
				}

				return sourceType;
			}
		}

		/// <inheritdoc />
		public void SetPropertySourceType(IPropertyKey key, PropertySource sourceType)
		{
			lock (lockSetData)
			{
				this.sourceTypes[key] = sourceType;
				this.ChangedEntyries |= ChangedEntries.SourceType;
			}
		}

		/// <inheritdoc />
		public bool IsPoisoned
		{
			get
			{
				return isPoisoned;
			}
			// The change flag is raised on every assignment, even when the value is the same; the
			// getter reads without locking.
			set
			{
				lock (lockSetData)
				{
					this.isPoisoned = value;
					this.ChangedEntyries |= ChangedEntries.IsPoisioned;
				}
			}
		}

		/// <inheritdoc />
		public bool IsLimitedByLicense
		{
			get
			{
				return isLimitedByLicense;
			}
			set
			{
				lock (lockSetData)
				{
					this.isLimitedByLicense = value;
					this.ChangedEntyries |= ChangedEntries.IsLimitedByLicense;
				}
			}
		}

		/// <summary>
		/// Every assignment marks FileModificationTime as changed, including the one made by the
		/// constructor.
		/// </summary>
		public DateTime FileModificationTime
		{
			get
			{
				return fileModificationTime;
			}
			set
			{
				fileModificationTime = value;
				ChangedEntyries |= ChangedEntries.FileModificationTime;
			}
		}
		public bool IsStoring { get; set; }

		public Int64 Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
				ChangedEntyries |= ChangedEntries.Size;
			}
		}

		/// <summary>
		/// These internal accessors hand out the live collections, bypassing lockSetData and the
		/// change flags.
		/// </summary>
		internal Dictionary<IPropertyKey, PropertySource> SourceTypes
		{
			get
			{
				return sourceTypes;
			}
			set
			{
				sourceTypes = value;
			}
		}

		internal HashSet<IPropertyKey> ExtractedFields
		{
			get
			{
				return extractedFields;
			}
			set
			{
				extractedFields = value;
			}
		}

		internal HashSet<IPropertyKey> DeletedFields
		{
			get
			{
				return deletedFields;
			}
			set
			{
				deletedFields = value;
			}
		}
		#endregion // IMediaObjectExtractionInfo

		#region General
		/// <inheritdoc />
		public void AdoptDatabaseInfo(IMediaObjectDatabaseInfo databaseInfo)
		{
			if (databaseInfo == null)
			{
				throw new ArgumentNullException("databaseInfo");
			}

			// Writes the backing fields directly, so no ChangedEntries bits are raised by this
			// copy.
			this.isDeleted = databaseInfo.IsDeleted;
			this.lastChangeIndex = databaseInfo.LastChangeIndex;
			this.isLimitedByLicense = databaseInfo.IsLimitedByLicense;
		}

		public bool HasStreamMetadata()
		{
			// True once any stream container is non-empty; the loop stops at the first such stream
			// and returns false when there are no streams.
			bool hasStreamData = false;

			if (this.StreamCount != 0)
			{
				for (int counter = 0;
					 counter < this.StreamCount && hasStreamData == false;
					 counter++)
				{
					if (!this.GetStreamMetadata(counter).IsEmpty)
					{
						hasStreamData = true;
					}
				}
			}

			return hasStreamData;
		}

		public void Combine(IObjectMetadata second)
		{
			if (second == null)
			{
				throw new ArgumentException("Invalid parameter");
			}

			// Combine general metadata
			this.generalMetadata = this.generalMetadata.Union(second.GeneralMetadata);

			// Only add the extraction info of second object in case the stream information
			// of second object is valid (because it is supported by the specific configuration)
			if (second.HasStreamMetadata())
			{
				// Removing from the end keeps the remaining indices valid; the other object's
				// containers are then inserted in order, so both objects share the same container
				// instances.
				for (int i = this.StreamCount; i > 0; i--)
				{
					this.RemoveStream(i - 1);
				}

				for (int i = 0; i < second.StreamCount; i++)
				{
					this.InsertStream(second.GetStreamMetadata(i), i);
				}
			}

			// Both the general and the stream metadata have already been merged before this check
			// can throw.
			var secondMetadata = second as ObjectMetadata;

			if (secondMetadata == null)
			{
				throw new NotImplementedException("Different implementation of IObjectMetadata/IMediaObjectExtractionInfo");
			}

			// Except compares whole key/value pairs, so any entry of the other object whose source
			// differs overwrites this one. Example: this {A: X}, other {A: Y, B: Z} gives {A: Y,
			// B: Z}; an entry only in this object stays.
			if (sourceTypes.Any())
			{
				foreach (var sourceType in secondMetadata.sourceTypes.Except(sourceTypes).ToArray())
				{
					sourceTypes[sourceType.Key] = sourceType.Value;
				}
			}
			else
			{
				// The other object's dictionary reference is taken over, so afterwards both
				// instances share and change the same dictionary.
				sourceTypes = secondMetadata.sourceTypes;
			}
		}
		#endregion // General

		#region Private methods
		/// <summary>
		/// Clears all change bits at once.
		/// </summary>
		internal void DataReady()
		{
			this.ChangedEntyries = ChangedEntries.None;
		}
		#endregion // Private methods
	} // class ObjectMetadata
} // namespace Ellemex.Framework.GlobalMetadataStore
