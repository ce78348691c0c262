#if !MULTISOURCE
#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.Helper;
using Ellemex.Recode.ViewModels;
using NMTTranscoderLib;
using System.Drawing;
#endregion

namespace Ellemex.Recode.Encoding.PTT.MediaSource
{
	internal class PttBdMediaSource : PttBdItem, IMediaSource
	{
		#region Construction and destruction

		public PttBdMediaSource(INMTranscoder transcoder, string sourcePath) :
			base(transcoder.GetRootItemConfigurator(), null, null, 0)
		{
			Transcoder = transcoder;
			Root = this;

			// Add children
			_skipUpdateEstimatedSize = true;
			AddChildren(this, PttConfigurator);
			_skipUpdateEstimatedSize = false;

			if (!MediaSourceExtensions.MediaTitles(this, false).Any())
				throw new Exception();

			var metaInfo = PttConfigurator.GetItemMetaInformation();
			if (metaInfo != null)
			{
				var sourceType = metaInfo.GetValue("BdItem.MetaData.SourceType") as string;
				SourceType = sourceType == "BdItem.MetaData.SourceTypeAVCHD" 
								 ? MediaSourceType.AVCHD 
								 : MediaSourceType.BD;

				try
				{
					var buffer = metaInfo.GetValue("BdItem.MetaData.Thumbnail") as byte[];
					if (buffer != null)
					{
						var stream = new MemoryStream(buffer);

						if (stream != null)
							Thumbnail = new Bitmap(stream);
					}
				}
				catch (Exception)
				{
				}
			}
			else
			{
				SourceType = MediaSourceType.Unknown;
			}

			SourcePath = sourcePath;
			Uri = new Uri(sourcePath);
		}

		#endregion

		#region Properties

		public INMTranscoder Transcoder { get; private set; }
		public string SourcePath { get; private set; }
		public long CompressedSize { get; protected set; }

		#endregion

		#region Child manipulation

		private bool _skipUpdateEstimatedSize;

		private void AddChildren(
			PttBdItem item, INMTranscoderItemConfigurator configurator)
		{
			if (item == null)
				return;

			PttItem last = null;

			for (int childCount = configurator.GetChildItemCount(), i = 0; i < childCount; ++i)
			{
				PttBdItem child = null;

				var id = configurator.GetChildItemId(i);
				var childConfigurator = configurator.GetChildItemConfigurator(id);

				var type = MetadataHelper.GetMetaInfoStringValue(childConfigurator, "BdItem.MetaData.Type");
				switch (type)
				{
					case "BdItem.MetaData.Type.Bd":
						break;

					case "BdItem.MetaData.Type.StreamAudio":
						child = new PttBdAudioStream(
							childConfigurator, item, last, i);
						child.Enabled = item.Enabled;
						break;

					case "BdItem.MetaData.Type.StreamVideo":
						child = new PttBdVideoStream(
							childConfigurator, item, last, i);
						child.Enabled = item.Enabled;
						break;

					case "BdItem.MetaData.Type.Title":
						child = new PttBdTitle(childConfigurator, item, last, i);
						child.Enabled = (i == 0);
						break;

					case "BdItem.MetaData.Type.TitleMultiAngle":
						child = new PttBdMultiangleTitle(childConfigurator, item, last, i);
						child.Enabled = (child.InternalIndex == 0);
						break;

					case "BdItem.MetaData.Type.Angle":
						child = new PttBdAngle(
							childConfigurator, item, last, i);
						child.Enabled = (i == 0 && item.InternalIndex == 0);
						break;

					default:
						continue;
				}

				if (child != null)
				{
					AddChildren(child, child.PttConfigurator);
					last = child;
				}
			}

			var list = item.Descendants()
				.Where(a => a is IAudioStream)
				.OrderBy(a => (a as IAudioStream).Language)
				.ThenBy(a => (a as IAudioStream).Format)
				.Select(a => a as PttItem);

			int curIndex = 0;
			foreach (var childIm in list)
				childIm.Index = curIndex++;
		}

		#endregion

		#region Source codec limitations

		public IEnumerable<LicenseLimitationId> GetSourceCodecLimitations(bool selectedItemsOnly)
		{
			var mpeg1 = from a in this.Descendants()
						where a is PttFileAudioStream &&
							  (!selectedItemsOnly || a.Enabled) &&
							  ((PttFileAudioStream)a).LicenseLimitation != LicenseLimitationId.None
						select ((PttFileAudioStream)a).LicenseLimitation;

			var mpeg2 = from a in this.Descendants()
						where a is PttFileVideoStream &&
							  (!selectedItemsOnly || a.Enabled) &&
							  ((PttFileVideoStream)a).LicenseLimitation != LicenseLimitationId.None
						select ((PttFileVideoStream)a).LicenseLimitation;

			return mpeg2.Concat(mpeg1).Distinct();
		}

		public bool IsAllowedByLicense()
		{
			var limit = GetSourceCodecLimitations(false);
			foreach (var limitation in limit)
			{
				if (limitation != LicenseLimitationId.None)
				{
					var state = EncoderLicenseHandling.CheckLimitationID(limitation, true);
					if (state != RecodeLimitationState.LimOK)
						return false;
				}
			}

			return true;
		}

		#endregion

		#region IMeidaContent implemenation

		public MediaSourceType SourceType { get; protected set; }
		public Uri Uri { get; set; }
		public Bitmap Thumbnail { get; set; }

		public void UpdateEstimatedSize()
		{
			if (_skipUpdateEstimatedSize)
				return;

			CompressedSize = 0;
			var titles = from a in this.Descendants()
						 where a is PttBdTitle
						 select a as PttBdTitle;
			foreach (var tit in titles)
			{
				tit.UpdateEstimatedSize(!tit.Enabled);
				CompressedSize += tit.CompressedSize;
			}

			OnPropertyChanged("CompressedSize");
		}

		public void SetEncoderProfile(IEncoderContainer encoderContainer)
		{
			if (encoderContainer != null)
			{
				foreach (var title in MediaSourceExtensions.MediaTitles(this, true))
				{
					var encoder = encoderContainer[title] as PttEncoder;
					if (encoder != null && encoder.Profile != null)
						title.SetProfile(encoder.Profile);
				}
			}
		}

		private bool _isAudioOnly;

		public bool IsAudioOnly
		{
			get
			{
				return _isAudioOnly;
			}
			set
			{
				_isAudioOnly = value;

				if (_isAudioOnly)
				{
					foreach (var child in TranscodeHelper.Descendants(PttConfigurator))
					{
						try
						{
							var options = child.GetItemOptions();
							OptionsHelper.SetAudioOnly(options, true);
						}
						catch (Exception)
						{
						}
					}
				}

				// Disable video streams since Pure Video isn't inherited by enabled streams 
				// of the title. Since we encode only one of them, only this one will be
				// considered as pure audio.
				foreach (var item in this.Descendants().Where(i => i is IVideoStream && i.Parent.Enabled).ToArray())
				{
					item.Enabled = !_isAudioOnly;
				}
			}
		}

		#endregion

		#region Dipsosing
		protected bool _isDisposed;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool releaseManagedResources)
		{
			if (_isDisposed)
				return;

			if (releaseManagedResources)
			{
				if (Transcoder != null)
				{
					Transcoder = null;
				}
			}

			_isDisposed = true;
		}

		#endregion
	}
}
#endif
