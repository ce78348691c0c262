/*
 * Wraps the library's copy compilation, which burns a disc from a source drive to a target.
 * Setting SourceDrive hands the drive's engine handle to the COM object and watches the drive's
 * disc recognition status, turning each change into a CanExecute property change.
 * SupportedMediaTypes is rebuilt from the disc in the source drive on each read. CanBurn refuses a
 * copy whose source and target are the same drive unless a temporary image recorder and an image
 * file name are both set.
 */
using System;
using System.Collections.Generic;
using BurnAPILib;
using System.Runtime.InteropServices;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.Toolkit;
using System.ComponentModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
    public class CopyCompilation : AbstractCompilation, ViewModel.ICopyCompilation
    {
        private OpticalDevice _sourceDrive;
        private string _copyOverImageFileName;
        internal ViewModel.IImageCompilation temporaryImageCompilation = null;
        internal OpticalDevice temporaryImageRecorder = null;
        /// <summary>
        /// The getter clears and refills this same set on every read, so a set returned earlier
        /// changes on the next read.
        /// </summary>
        private HashSet<MediaType> _supportedMediaTypes = new HashSet<MediaType>();

        internal CopyCompilation()
            : base(new BurnAPILib.CopyCompilation())
        {
        } 




        public override HashSet<MediaType> SupportedMediaTypes
        {
            get
            {
                _supportedMediaTypes.Clear();

                if( _sourceDrive == null )
                    return _supportedMediaTypes;
                OpticalMedia media = _sourceDrive.CurrentDiscInDrive;
                if( media == null )
                    return _supportedMediaTypes;


                // CD-based logical formats accept any CD target, whatever the exact media type.
                if( media.LogicalFormatType == LogicalFormatType.CompactDisc ||
                    media.LogicalFormatType == LogicalFormatType.HDDvdCompactDisc )
                    _supportedMediaTypes.Add( MediaType.MT_CD_ANY );
                else if( (int)media.CurrentMediaType / 100 >= 1 && (int)media.CurrentMediaType / 100 <= 3 )
                {
                    if (MediaType.MT_CD_ROM == media.CurrentMediaType)
                        _supportedMediaTypes.Add(MediaType.MT_CD_ANY);
                    else if ((int)BurnAPIMediaType.BurnAPI_MT_DVD_ROM == (int)media.CurrentMediaType)
                        _supportedMediaTypes.Add(MediaType.MT_DVD_ANY);
                    else if ((int)BurnAPIMediaType.BurnAPI_MT_BD_ROM == (int)media.CurrentMediaType)
                        _supportedMediaTypes.Add(MediaType.MT_BD_ANY);
                    else 
                        _supportedMediaTypes.Add(media.CurrentMediaType);
                }
                else // pretend to be a data compilation
                    _supportedMediaTypes.Add(MediaType.ISO);

                return _supportedMediaTypes;
            }
        }
        /// <summary>
        /// Gets/Sets the drive which is the mediawhich should be cpied
        /// </summary>
        public OpticalDevice SourceDrive
        {
            get { return _sourceDrive; }
            set
            {
                // Unsubscribes from the previous drive first, so that drive's disc changes no
                // longer raise CanExecute here.
                if (_sourceDrive != null)
                    DependencyPropertyDescriptor.FromProperty(OpticalDevice.DiscRecognitionStatusProperty,
                                                   typeof(OpticalDevice)).RemoveValueChanged(_sourceDrive, SourceMediaChange);
                // An image recorder is refused: the source is cleared and the change is reported
                // before the exception, so bindings see no source.
                if (value.IsImageRecorder)
                {
                    Logger.Error("CopyCompilation.SourceDrive", "It is not possible to use the image recorderas source drive for a copy compilation!");
                    _sourceDrive = null;
                    ReportPropertyChanged("SourceDrive");
                    throw new InvalidOperationException("It is not possible to use the imagerecorder as source drive for a copy compilation!");
                }
                _sourceDrive = value;

                // The engine handle is only available on BurnAPIDevice, so any other OpticalDevice
                // is rejected.
                BurnAPIDevice dev = _sourceDrive as BurnAPIDevice;
                if (dev == null)
                {
                    Logger.Error("CopyCompilation.SourceDrive", "Could not cast ViewModel.OpticalDevice to BurnAPIDevice");
                    throw new InvalidOperationException("Could not cast ViewModel.OpticalDevice to BurnAPIDevice");
                }

                IOpticalDevice burnDevice = dev.AssosiatedBurnEngineDeviceHandle;

                ((BurnAPILib.ICopyCompilation)PhysicalCompilation).SetSourceDrive(burnDevice);
       
                ReportPropertyChanged("SourceDrive");
                // The value-changed handler is added on every set, after being removed from the
                // drive that was set earlier.
                DependencyPropertyDescriptor mediaStatus = DependencyPropertyDescriptor.FromProperty(OpticalDevice.DiscRecognitionStatusProperty,
                                                   typeof(OpticalDevice));

                mediaStatus.AddValueChanged(_sourceDrive, SourceMediaChange);
            }
        }

        public String CopyOverImageFileName
        {
            get { return _copyOverImageFileName; }
            set
            {
                _copyOverImageFileName = value;

                // Without a temporary image recorder, only the field is stored; with one, the name
                // is also forwarded as its destination file.
                if (temporaryImageRecorder != null)
                {
                    (temporaryImageRecorder as ImageRecorder).DestinationImageFileName = _copyOverImageFileName;
                }

                ReportPropertyChanged("CopyOverImageFileName");
            }
        }

        /// <summary>
        /// Returns false with no context or no source. When the source is also the target, as when
        /// copying a disc on one drive, burning needs both a temporary image recorder and a
        /// non-empty image file name.
        /// </summary>
        public override bool CanBurn(BurnContext context)
        {
            if (context == null)
                return false;
            if (_sourceDrive == null)
                return false;
            if (context.TargetDevice != null && _sourceDrive == context.TargetDevice)
            {
                // Recorder and Source are the same
                if (temporaryImageRecorder == null ||
                    String.IsNullOrEmpty(_copyOverImageFileName))
                    return false;
            }
            return true;
        }




        /// <summary>
        /// Runs when the source drive's disc recognition status changes; reporting CanExecute makes
        /// bound commands check again whether a copy can run.
        /// </summary>
        private void SourceMediaChange(object sender, EventArgs e)
        {
            ReportPropertyChanged("CanExecute");
        }
    }
}
