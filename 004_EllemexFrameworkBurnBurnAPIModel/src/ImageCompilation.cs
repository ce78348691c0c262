using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using BurnAPILib;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// Wrapper class for BurnAPIs IImageCompilation
	/// </summary>
	public class ImageCompilation : AbstractCompilation, Burn.ViewModel.IImageCompilation
	{
		/// <summary>
		/// Only written through the ImageFileName setter, which pushes the same value to the engine
		/// compilation.
		/// </summary>
		private string _imageFileName;
		/// <summary>
		/// One set is reused by every SupportedMediaTypes read, so a caller holding an earlier
		/// result sees it cleared and refilled on the next read.
		/// </summary>
		private HashSet<Burn.ViewModel.MediaType> _supportedMediaTypes = new HashSet<Burn.ViewModel.MediaType>();
		/// <summary>
		/// Null means there is no recorder, and then SupportedMediaTypes stays empty and setting an
		/// image mounts nothing.
		/// </summary>
		internal Burn.ViewModel.OpticalDevice temporaryImageRecorder;

		/// <summary>
		/// Creates a new instance of this class.
		/// This will trigger the instanciation of the corresponding BurnAPI Component.
		/// </summary>
		internal ImageCompilation()
			: base(new BurnAPILib.ImageCompilation())
		{ } // constructor

		#region IImageCompilation Member
		/// <summary>
		/// The media type 
		/// </summary>
		public override HashSet<Burn.ViewModel.MediaType> SupportedMediaTypes
		{
			get
			{
				// Cleared before any early return so no entry is left over from the disc that was
				// in the drive on an earlier read.
				_supportedMediaTypes.Clear();
				if (temporaryImageRecorder == null)
					return _supportedMediaTypes;
				Burn.ViewModel.OpticalMedia currentMedia = temporaryImageRecorder.CurrentDiscInDrive;
				if (currentMedia == null)
					return _supportedMediaTypes;
				// Blank and rewritable discs are offered as CD only; a write-once disc allows just
				// its own media type; any other format falls back to Image.
				if (currentMedia.LogicalFormatType == Burn.ViewModel.LogicalFormatType.Empty
					|| currentMedia.LogicalFormatType == Burn.ViewModel.LogicalFormatType.Rewritable)
					_supportedMediaTypes.Add(Burn.ViewModel.MediaType.MT_CD_ANY);
				else if (currentMedia.LogicalFormatType == Burn.ViewModel.LogicalFormatType.WriteOnce)
					_supportedMediaTypes.Add(currentMedia.CurrentMediaType);
				else
					_supportedMediaTypes.Add(Burn.ViewModel.MediaType.Image);
				return _supportedMediaTypes;
			} // get
		} // property SupportedMediaTypes

		/// <summary>
		/// The image filename
		/// </summary>
		public string ImageFileName
		{
			get { return _imageFileName; }
			set
			{
				// The field is set before the engine call and the mount, so MountImage already
				// sees the new name through this object.
				_imageFileName = value;
				((BurnAPILib.IImageCompilation)PhysicalCompilation).SetImageFilename( _imageFileName );
				// if we can write images, re-mount the image:
				if (temporaryImageRecorder != null)
					(temporaryImageRecorder as Burn.ViewModel.ImageRecorder).MountImage(this);
				// Raised only after the engine call and the mount succeed; if either throws, the
				// field already holds the new name but no notification is sent.
				ReportPropertyChanged("ImageFileName");
			} // set
		} // property ImageFilename

		/// <summary>
		/// If there's an image loaded, we can burn without further user input or configuration.
		/// </summary>
		/// <param name="context">the burn context; without one, burning is not possible</param>
		/// <returns>true, if a context is given and an image file is selected, false otherwise</returns>
		public override bool CanBurn(Burn.ViewModel.BurnContext context)
		{
			if (context == null)
				return false;
			// A null or empty name both count as no image selected.
			if (String.IsNullOrEmpty(this.ImageFileName))
				return false;
			return true;
		} // CanBurn

		#region CDTextSupport
		/// <summary>
		/// Gets the disc information.
		/// </summary>
		/// <returns>the disc information structure.</returns>
		public Burn.ViewModel.CDTextInformation GetCDTextDiscInformation()
		{
			Burn.ViewModel.CDTextInformation aResult = new Burn.ViewModel.CDTextInformation();

			if (PhysicalCompilation == null)
			{
				Ellemex.Framework.Toolkit.Logger.Error("ImageCompilation.GetCDTextDiscInformation", "No BurnEngine Compilation given!");
				throw (new InvalidOperationException("No BurnEngine Compilation given!"));
			} // if

			// The wrapped object can be something other than an engine image compilation, so it is
			// type-checked before the out-parameter call.
			if (PhysicalCompilation is BurnAPILib.IImageCompilation)
			{
				(PhysicalCompilation as BurnAPILib.IImageCompilation).GetCDTextDiscInformation(out aResult.artist, out aResult.title);
			} // if
			else
			{
				throw (new InvalidCastException("This is not a BurnAPI ImageCompilation!"));
			} // if

			return (aResult);
		} // GetCDTextDiscInformation

		/// <summary>
		/// get the track information.
		/// </summary>
		/// <param name="trackIndex">0 based, valid iff index &lt; GetTrackCount</param>
		/// <returns>the trackInformation.</returns>
		public Burn.ViewModel.CDTextInformation GetCDTextTrackInformation(int trackIndex)
		{
			Burn.ViewModel.CDTextInformation aResult = new Burn.ViewModel.CDTextInformation();

			if (PhysicalCompilation == null)
			{
				Ellemex.Framework.Toolkit.Logger.Error("ImageCompilation.GetCDTextTrackInformation", "No BurnEngine Compilation given!");
				throw (new InvalidOperationException("No BurnEngine Compilation given!"));
			} // if

			// The same type check as for disc information applies before the track query.
			if (PhysicalCompilation is BurnAPILib.IImageCompilation)
			{
				(PhysicalCompilation as BurnAPILib.IImageCompilation).GetCDTextTrackInformation((uint)trackIndex, out aResult.artist, out aResult.title);
			} // if
			else
			{
				throw (new InvalidCastException("This is not a BurnAPI ImageCompilation!"));
			} // if

			return (aResult);
		} // GetCDTextTrackInformation
		#endregion
		#region GetMediaType()
		/// <summary>
		/// determines the media type.
		/// </summary>
		/// <param name="mediaType">out-param: the media type to use</param>
		public void GetMediaType(out Burn.ViewModel.MediaType mediaType)
		{
			mediaType = Burn.ViewModel.MediaType.MT_UNKNOWN; // default type - overriden
			try
			{
				// A COM failure here is logged and rethrown as InvalidOperationException, so
				// callers need not catch COMException.
				BurnAPIMediaType[] burnAPIMediaTypes = ((IImageCompilation)PhysicalCompilation).GetMediaType();
				mediaType = MapToInternalMediaType(burnAPIMediaTypes);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				Ellemex.Framework.Toolkit.Logger.Warn("ImageCompilation.GetMediaType", "A call of GetMediaType on the image failed!");
				throw (new InvalidOperationException("A call of GetMediaType on the image failed!"));
			} // catch
		} // GetMediaType

		/// <summary>
		/// maps the media type.
		/// This requires an invasive dance thanks to BurnAPI's association
		/// of flags with enum values.
		/// </summary>
		/// <param name="burnAPIMediaTypes">the mediatype(s) from BurnAPI</param>
		/// <returns>the Burn.MediaType that combines the provided types.</returns>
		/// <remarks>
		/// if the mediatypes contain extraordinary media types, this gives Burn.MediaType.Image.
		/// if different optical media types are requested - some CD, some DVD - the result
		/// is Burn.MediaType.Unknown since no media matches.
		/// </remarks>
		static Burn.ViewModel.MediaType MapToInternalMediaType(BurnAPIMediaType[] burnAPIMediaTypes)
		{
			Burn.ViewModel.MediaType mediaType = Burn.ViewModel.MediaType.MT_UNKNOWN; // default type - overriden
			// An empty list is reported as Master, not Unknown.
			if (burnAPIMediaTypes.Length == 0)
				return Burn.ViewModel.MediaType.Master;
			if (burnAPIMediaTypes.Length == 1)
			{
				// A single engine value is cast straight across, so this relies on the two enums
				// sharing numeric values; Invalid is turned into Unknown below.
				mediaType = (Burn.ViewModel.MediaType)burnAPIMediaTypes[0];
			} // if
			else
			{
				// there are more then one media types listed. This is the case on mixed-mode discs.
				// We need to determine if one of the types is of an invalid content type
				// for us (not CD/DVD/BD) or this is a mixed-mode audio/data disc:
				bool cdReq = false, dvdReq = false, bdReq = false, invalidTypeReq = false;
				foreach (BurnAPIMediaType mediaTypeEnum in burnAPIMediaTypes)
				{
					if (mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_CD_R
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_CD_RW
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_CD_ROM)
						cdReq = true;
					else if (mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_DVD_ROM
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_DVD_P_R
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_DVD_P_RW
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_DVD_P_R9
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_DVD_M_R
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_DVD_M_RW
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_DVD_M_R9
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_DVD_RAM)
						dvdReq = true;
					else if (mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_BD_R
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_BD_RE
						|| mediaTypeEnum == BurnAPIMediaType.BurnAPI_MT_BD_ROM)
						bdReq = true;
					else
						invalidTypeReq = true;
				} // foreach enum value
				// One type outside CD, DVD and BD outweighs the rest, e.g. CD-R plus a non-optical
				// type gives Image. CD-R plus DVD+R gives Unknown, since no single disc family
				// fits.
				if (invalidTypeReq)
					mediaType = Burn.ViewModel.MediaType.Image;
				else if (cdReq && !dvdReq && !bdReq)
					mediaType = Burn.ViewModel.MediaType.MT_CD_ANY;
				else if (dvdReq && !cdReq && !bdReq)
					mediaType = Burn.ViewModel.MediaType.MT_DVD_ANY;
				else if (bdReq && !cdReq && !dvdReq)
					mediaType = Burn.ViewModel.MediaType.MT_BD_ANY;
				else // mixed media types between CD/DVD/BD
					mediaType = Burn.ViewModel.MediaType.MT_UNKNOWN;
			} // else more than one BurnAPIMediaType given
			// Invalid can only arrive through the single-value cast and is shown to callers as
			// Unknown.
			if (mediaType == Burn.ViewModel.MediaType.Invalid)
				mediaType = Burn.ViewModel.MediaType.MT_UNKNOWN;
			return (mediaType);
		} // MapToInternalMediaType
		#endregion GetMediaType()

		/// <summary>
		/// Disposes the compilation.
		/// </summary>
		/// <param name="disposing">true if called from Dispose</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		} // Dispose(bool)
		#endregion
	} // class ImageCompilation
} // namespace
