/*
 * Wraps one browser-cache video entry as a bindable view-model item. The constructor records the
 * entry's size. GetMetadata streams the entry through COM metadata services and fills Duration,
 * Resolution, VideoCodec and AudioCodec from the per-stream results, then derives IsInitialized.
 * GetThumbnail hands the entry this object as its IThumbnailExtractor, whose GetMediaThumbnail
 * turns a file path into a BitmapImage. Every property setter raises PropertyChanged only when the
 * stored value actually changes.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.Utilities.BrowserCacheReader;
using Ellemex.Framework;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.GlobalThumbnailProvider;
using NMCoFoundationLib;
using NMDataServicesLib;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Resolution = Ellemex.Recode.CommonContracts.Resolution;
using Ellemex.Recode.Encoding.PTT.MediaSource;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
	public class BrowserCacheVideoFile : NotifyPropertyBase, IThumbnailExtractor
	{
		#region members

		IBrowserCacheFile _entry = null;
		bool _isSelected = false;
		BitmapImage _thumbnail = null;
		TimeSpan _duration;
		Resolution _resolution;
		string _videoCodec;
		AudioEncoding _audioCodec;
		long _fileSize;
		bool _isInitialized;

		#endregion

		#region constructor

		public BrowserCacheVideoFile(IBrowserCacheFile entry)
		{
			_entry = entry;
			_isInitialized = false;
			// Size is copied at construction so it is available before GetMetadata has run.
			FileSize = entry.Size;  
		}

		#endregion

		#region public methods

		public void GetMetadata()
		{
			INMDSMetaDataFactoryRegistry2 metaDataRegistry = null;
			NMCFStringListClass mdsRequestList = null;
			NMCFMediaObjectMetaDataFactory smmMetaDataFactory = null;
			INMCFMediaObjectMetaData smmMetaData = null;

			try
			{
				metaDataRegistry = new NMDSMetaDataFactorySMCClass();
				mdsRequestList = new NMCFStringListClass();
				// These keys are read back by exact string from each stream container below, so
				// the two sets must match.
				mdsRequestList.Add("NMDS.MetaData.DurationPrecise");
				mdsRequestList.Add("NMDS.MetaData.Resolution");
				mdsRequestList.Add("NMDS.MetaData.StreamFormat");
				mdsRequestList.Add("NMDS.MetaData.StreamType");

				smmMetaDataFactory = new NMCFMediaObjectMetaDataFactoryClass();
				smmMetaData = smmMetaDataFactory.CreateContainer();

				// The read stream is disposed as soon as extraction finishes; the results remain
				// in smmMetaData.
				using (IBrowserCacheFileStream stream = _entry.GetReadStream())
				{
					metaDataRegistry.ExtractMetaDataFromStream(
						mdsRequestList,
						stream,
						smmMetaData);
				}

				int streamCount = smmMetaData.GetStreamCount();
				for (int i = 0; i < streamCount; i++)
				{
					INMCFPropertyContainer2 container = smmMetaData.GetStreamMetaData(i) as INMCFPropertyContainer2;
					if (container != null)
					{
						switch (container.GetString("NMDS.MetaData.StreamType"))
						{
							case "VIDEO":
								{
									if (container.HasProperty("NMDS.MetaData.Resolution"))
									{
										// GetDimension returns the height and writes the other
										// dimension into this ref argument, which is then passed
										// first to Resolution: for a 1280x720 stream, dummy
										// becomes 1280 and height 720.
										int dummy = 0;
										int height = container.GetDimension(
											"NMDS.MetaData.Resolution",
											ref dummy);
										Resolution = new Resolution(dummy, height);
									}

									if (container.HasProperty("NMDS.MetaData.DurationPrecise"))
									{
										// The value is in seconds and is rounded up to whole
										// milliseconds: 12.3456 s becomes 12345.6, then 12346 ms.
										Duration = TimeSpan.FromMilliseconds(
											(long)Math.Ceiling(1000 * container.GetDouble("NMDS.MetaData.DurationPrecise")));
									}

									if (container.HasProperty("NMDS.MetaData.StreamFormat"))
									{
										VideoCodec = container.GetString("NMDS.MetaData.StreamFormat");
									}
									// If a file has several video streams, later streams overwrite
									// the values taken from earlier ones.
									break;
								}
							case "AUDIO":
								{
									Ellemex.License.LicenseLimitationId id = 0;
									if (container.HasProperty("NMDS.MetaData.StreamFormat"))
									{
										// The format string is mapped to an AudioEncoding by
										// PttFileAudioStream.GetAudioEncoding.
										AudioCodec = PttFileAudioStream.GetAudioEncoding(container.GetString("NMDS.MetaData.StreamFormat"), 2, ref id);
									}
									break;
								}
							default:
								break;
						}

						// Each per-stream container is released inside the loop, separately from
						// the four objects released in finally.
						Marshal.ReleaseComObject(container);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Each COM object is released only if it was created, so a failure partway through
				// setup still cleans up whatever exists.
				if (metaDataRegistry != null)
				{
					Marshal.ReleaseComObject(metaDataRegistry);
				}
				if (mdsRequestList != null)
				{
					Marshal.ReleaseComObject(mdsRequestList);
				}
				if (smmMetaDataFactory != null)
				{
					Marshal.ReleaseComObject(smmMetaDataFactory);
				}
				if (smmMetaData != null)
				{
					Marshal.ReleaseComObject(smmMetaData);
				}
			}
			// This runs even after a swallowed exception. It is true only when the duration is
			// non-zero and a non-empty resolution was found, so an audio-only entry, which leaves
			// Resolution null, stays uninitialized.
			IsInitialized = Duration != new TimeSpan(0) &&
							Resolution != null &&
							Resolution != new Resolution(0, 0);
		}

		public void GetThumbnail()
		{
			try
			{
				// Any exception is swallowed, and Thumbnail keeps its previous value.
				Thumbnail = _entry.GetThumbnail(this);
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region interface implementations

		public bool CopyTo(string fileName)
		{
			// Returns the entry's own CopyTo result unchanged.
			return _entry.CopyTo(fileName);
		}

		#endregion

		#region properties

		public BrowserType Origin { get { return _entry.Origin; } }

		public string ContentType
		{
			get { return _entry.ContentType; }
		}

		/// <summary>
		/// The setter raises IsSelected only on an actual change, so assigning the same value sends
		/// no notification.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (value != _isSelected)
				{
					_isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}

		public BitmapImage GetMediaThumbnail(string path)
		{
			try
			{
				// An empty path or a missing file falls through to the null return.
				if (!string.IsNullOrEmpty(path) && File.Exists(path))
				{
					INMDSGetObjectThumbnail2 objThumbnail = UriAccessFactory.OpenUriAs<INMDSGetObjectThumbnail2>(new Uri(path));
					System.Runtime.InteropServices.ComTypes.IStream stream = objThumbnail.GetThumbnailStream("", 128, 3u);
					// The adapter exposes the COM IStream as a .NET stream so that System.Drawing
					// can decode it. The decoded bitmap is then converted into a WPF BitmapImage.
					using (ComStreamAdapter adapter = new ComStreamAdapter(stream))
					{
						System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(adapter);
						if (bitmap != null)
						{
							return BitmapUtils.BitmapToBitmapImage(bitmap);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		public BitmapImage Thumbnail
		{
			get { return _thumbnail; }
			set
			{
				if (_thumbnail != value)
				{
					_thumbnail = value;
					OnPropertyChanged("Thumbnail");
				}
			}
		}

		public TimeSpan Duration
		{
			get { return _duration; }
			set
			{
				if(_duration != value)
				{
					_duration = value;
					OnPropertyChanged("Duration");
				}
			}
		}
		public Resolution Resolution
		{
			get { return _resolution; }
			set
			{
				if(_resolution != value)
				{
					_resolution = value;
					OnPropertyChanged("Resolution");
				}
			}
		}
		public string VideoCodec
		{
			get { return _videoCodec; }
			set
			{
				if (_videoCodec != value)
				{
					_videoCodec = value;
					OnPropertyChanged("VideoCodec");
				}
			}
		}
		public AudioEncoding AudioCodec
		{
			get { return _audioCodec; }
			set
			{
				if (_audioCodec != value)
				{
					_audioCodec = value;
					OnPropertyChanged("AudioCodec");
				}
			}
		}
		public long FileSize
		{
			get { return _fileSize; }
			set
			{
				if (_fileSize != value)
				{
					_fileSize = value;
					OnPropertyChanged("FileSize");
				}
			}
		}
		/// <summary>
		/// This is set only at the end of GetMetadata, so it stays false until that method has run.
		/// </summary>
		public bool IsInitialized
		{
			get { return _isInitialized; }
			set
			{
				if (_isInitialized != value)
				{
					_isInitialized = value;
					OnPropertyChanged("IsInitialized");
				}
			}
		}

		#endregion
	}
}
