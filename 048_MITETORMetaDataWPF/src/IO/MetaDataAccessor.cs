/*
 * Opens a media file's metadata through the NMDS URI accessor factory, reads and writes a fixed
 * set of tag values in its general property container, and writes the changes back to the file.
 * The constructor opens the file and caches the accessor, media object and property container that
 * every later call uses, so an instance is bound to one file for its lifetime. GetMetaData and
 * SetMetadata choose the container's long, bytes or string call from MetaDataValueTypeMap, and
 * they swallow failures by returning null or doing nothing. Changes stay in the cached media
 * object until Save pushes it back through the same accessor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using MITETOR.MetaDataWPF.Interface;
using NMCoFoundationLib;
using NMDataServicesLib;
using System.Collections.Generic;

namespace MITETOR.MetaDataWPF.IO
{
	public partial class MetaDataAccessor : IMetaDataAccesor
	{
		#region Private Properties

		/// <summary>
		/// Path checked by InitializeMetaDataAccessor; Save checks it again for existence and the
		/// read-only attribute before writing.
		/// </summary>
		private string Filename { get; set; }

		/// <summary>
		/// Object returned by OpenUriAs; the two properties below cast it to the get and set
		/// interfaces and yield null where it does not implement one.
		/// </summary>
		private object FileURIAccessor { get; set; }

		private INMDSGetObjectMetaData GetMetaDataAccessor
		{
			get
			{
				return FileURIAccessor as INMDSGetObjectMetaData;
			}
		}

		private INMDSSetObjectMetaData SetMetaDataAccessor
		{
			get
			{
				return FileURIAccessor as INMDSSetObjectMetaData;
			}
		}

		private INMCFMediaObjectMetaData MediaObject { get; set; }

		private INMCFPropertyContainer2 PropertyContainer { get; set; }

		/// <summary>
		/// Identifiers this accessor handles, each with the container value kind it is read and
		/// written as; GetMetaData and SetMetadata ignore identifiers outside it.
		/// </summary>
		private IDictionary<string, PROPERTY_VALUE_TYPE> MetaDataValueTypeMap { get; set; }

		#endregion

		#region Constructor

		public MetaDataAccessor(string filename)	
		{
			// Opening runs first, so a missing or unreadable file throws IOException before the
			// map is built.
			InitializeMetaDataAccessor(filename);

			this.MetaDataValueTypeMap = new Dictionary<string, PROPERTY_VALUE_TYPE>();
			this.MetaDataValueTypeMap["NMDS.MetaData.Album"] = PROPERTY_VALUE_TYPE.STRING;
			this.MetaDataValueTypeMap["NMDS.MetaData.Title"] = PROPERTY_VALUE_TYPE.STRING;
			this.MetaDataValueTypeMap["NMDS.MetaData.Creator"] = PROPERTY_VALUE_TYPE.STRING;
			this.MetaDataValueTypeMap["NMDS.MetaData.Genre"] = PROPERTY_VALUE_TYPE.STRING;
			this.MetaDataValueTypeMap["NMDS.MetaData.TrackNumber"] = PROPERTY_VALUE_TYPE.LONG;
			this.MetaDataValueTypeMap["NMDS.MetaData.ProductionYear"] = PROPERTY_VALUE_TYPE.LONG;
			// Only cover art index 0 is mapped, so other image indexes are neither read nor
			// written.
			this.MetaDataValueTypeMap["NMDS.MetaData.CoverArtFrontImage.0"] = PROPERTY_VALUE_TYPE.BYTES;
			this.MetaDataValueTypeMap["NMDS.MetaData.CoverArtFrontMimeType.0"] = PROPERTY_VALUE_TYPE.STRING;
			this.MetaDataValueTypeMap["NMDS.MetaData.CoverArtFrontCount"] = PROPERTY_VALUE_TYPE.LONG;
		}

		#endregion


		#region IMetaDataAccessor Implementation

		public object GetMetaData(string metadataIdentifier)
		{
			// Unknown identifiers return null without touching the container.
			if (!this.MetaDataValueTypeMap.ContainsKey(metadataIdentifier))
			{
				return null;
			}

			if (this.MetaDataValueTypeMap[metadataIdentifier] == PROPERTY_VALUE_TYPE.LONG)
			{
				try
				{
					return this.PropertyContainer.GetLong(metadataIdentifier);
				}
				catch (Exception)
				{
					return null;
				}
			}
			else if (this.MetaDataValueTypeMap[metadataIdentifier] == PROPERTY_VALUE_TYPE.BYTES)
			{
				try
				{
					return GetBytes(metadataIdentifier);
				}
				catch (Exception)
				{
					return null;
				}
			}
			else
			{
				// Any kind other than LONG and BYTES is read as a string, which covers every
				// STRING entry in the map.
				try
				{
					return this.PropertyContainer.GetString(metadataIdentifier);
				}
				catch (Exception)
				{
					return null;
				}
			}
		}

		public void SetMetadata(string metadataIdentifier, object value)
		{
			if (!this.MetaDataValueTypeMap.ContainsKey(metadataIdentifier))
			{
				return;
			}

			if (this.MetaDataValueTypeMap[metadataIdentifier] == PROPERTY_VALUE_TYPE.LONG)
			{
				// If the value can't be converted to Int32, the failure is ignored and 0 is
				// written; for example "abc" stores 0, while "7" stores 7.
				int val = 0;
				try { val = Convert.ToInt32(value); }
				catch (Exception) { }

				try
				{
					this.PropertyContainer.SetLong(metadataIdentifier, val);
				}
				catch (Exception)
				{
					return;
				}
			}
			else if (this.MetaDataValueTypeMap[metadataIdentifier] == PROPERTY_VALUE_TYPE.BYTES)
			{
				try
				{
					SetBytes(value, metadataIdentifier);
				}
				catch (Exception)
				{
					return;
				}
			}
			else
			{
				try
				{
					// A value that is not a string becomes null through the as cast before it is
					// stored.
					this.PropertyContainer.SetString(metadataIdentifier, value as string);
				}
				catch (Exception)
				{
					return;
				}
			}
		}

		public void Save()
		{
			if (!File.Exists(this.Filename))
			{
				throw new IOException("File doesn't exist");
			}
			if ((File.GetAttributes(this.Filename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				throw new IOException("Can't save metadata to a read-only file");
			}

			if (this.SetMetaDataAccessor == null)
			{
				throw new IOException("MetaDataAccessor is invalid, can't save metadata");
			}

			try
			{
				// Writes are flagged for both the video and audio locations, while the constructor
				// read the media object from the audio location only.
				uint cookie = (uint)(OBJECT_METADATA_LOCATION.OBJECT_METADATA_LOCATION_VIDEO | OBJECT_METADATA_LOCATION.OBJECT_METADATA_LOCATION_AUDIO);
				this.SetMetaDataAccessor.SetObjectMetaData(cookie, this.MediaObject);
			}
			catch (Exception ex)
			{
				// Wraps any failure from the writer so callers only need to catch IOException.
				throw new IOException("Failed to save metadata.", ex);
			}
		}


		#endregion

		#region Private Methods

		private void InitializeMetaDataAccessor(string filename)
		{
			if (!File.Exists(filename))
			{
				throw new IOException("File doesn't exist");
			}
			this.Filename = filename;

			//gets the meta data object from the file
			NMDSUriAccessFactoryClass factory = new NMDSUriAccessFactoryClass();
			// The factory is asked for the get accessor; Save later relies on the same object also
			// implementing the set interface.
			this.FileURIAccessor = factory.OpenUriAs(filename, "NMDS.Accessor.GetObjectMetaData");

			if (this.FileURIAccessor == null || this.GetMetaDataAccessor == null)
			{
				throw new IOException("Failed to initialize MetaDataAccesor for the given file");
			}

			this.MediaObject = this.GetMetaDataAccessor.GetObjectMetaData((uint)(OBJECT_METADATA_LOCATION.OBJECT_METADATA_LOCATION_AUDIO));
			if (this.MediaObject == null)
			{
				throw new IOException("Failed to initialize MetaDataAccesor for the given file");
			}

			// Every read and write goes through this container, so initialization fails if the
			// general metadata isn't an INMCFPropertyContainer2.
			this.PropertyContainer = this.MediaObject.GetGeneralMetaData() as INMCFPropertyContainer2;
			if (this.PropertyContainer == null)
			{
				throw new IOException("Failed to initialize MetaDataAccesor for the given file");
			}
		}

		private byte[] GetBytes(string metadataIdentifier)
		{
			// Returns null when the container's value isn't a byte value object.
			INMCFPropertyValueBytes bytes = this.PropertyContainer.GetBytes(metadataIdentifier) as INMCFPropertyValueBytes;
			if (bytes == null)
			{
				return null;
			}

			int byteLength = 0;
			unsafe
			{
				byte* data;
				// data receives a native pointer that Get writes through dataptr; Marshal.Copy
				// then copies byteLength bytes from it into a managed array.
				IntPtr dataptr = new IntPtr(&data);
				bytes.GetLength(out byteLength);
				bytes.Get(out byteLength, dataptr);
				IntPtr ptr = new IntPtr(data);

				byte[] combineArt = new byte[byteLength];
				Marshal.Copy(ptr, combineArt, 0, combineArt.Length);
				return combineArt;
			}
		}

		#endregion
	}
}
