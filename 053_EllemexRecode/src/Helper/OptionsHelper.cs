/*
 * Extension methods over the transcoder options object. Each one looks up a single option by its
 * fixed id string, casts it to the matching option interface, and reads or writes it. Most methods
 * skip the call when the lookup yields nothing of the expected type; getters then fall back to
 * null, zero or the caller's own values. IsOptionSupported scans the list of option ids and guards
 * several of the others, and LimitRange combines GetRange and SetRange. SetWatermark loads a
 * bundled bitmap and scales it to the video frame before handing it to the watermark option.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

using NMTTranscoderLib;
using Ellemex.Framework.GlobalThumbnailProvider;

using System.Drawing;
using System.Drawing.Imaging;
using Ellemex.Recode.Properties;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper
{
    public static class OptionsHelper
    {
        ///<summary>
        ///switches the use item option on or off
        ///</summary>
        public static void SetUseItem(this INMTranscoderOptions options, bool use)
        {
            // The id string must match the option id exactly; a missing option, or one of another
            // interface, yields null and the call is skipped.
            INMTranscoderOptionUseItem OptionUseItem =
                options.GetOption("NMT.Option.UseItem..{CC15DC07-B626-4ee8-892C-9B5819C304DA}") as INMTranscoderOptionUseItem;

            if (OptionUseItem != null)
            {
                // true maps to the ON state and false to OFF.
                OptionUseItem.SetUseItem(use ? NMT_OPTION_USEITEM_STATE.NMT_OPTION_USEITEM_STATE_ON : NMT_OPTION_USEITEM_STATE.NMT_OPTION_USEITEM_STATE_OFF);
            }
        }

        ///<summary>
        ///Sets the profile
        ///</summary>
        public static void SetGenericProfile(this INMTranscoderOptions options,INMTranscoderProfileGeneric profile)
        {
            INMTranscoderOptionGenericProfile optionProfile =
                options.GetOption("NMT.Option.GenericProfile..{0C4FC8A3-7271-4791-99D7-197377058D9D}") as INMTranscoderOptionGenericProfile;

            if (optionProfile != null)
            {
                optionProfile.Profile = profile;
            }
        }

        ///<summary>
        ///gets the currently used profile
        ///</summary>
        public static INMTranscoderProfileGeneric GetGenericProfile(this INMTranscoderOptions options)
        {
            INMTranscoderOptionGenericProfile optionProfile =
                options.GetOption("NMT.Option.GenericProfile..{0C4FC8A3-7271-4791-99D7-197377058D9D}") as INMTranscoderOptionGenericProfile;

            // Null means either that there is no such option or that it holds a null profile; the
            // caller cannot tell which.
            return (optionProfile == null) ? null : optionProfile.Profile;
        }

        public static void SetOutputFileName(this INMTranscoderOptions options, string fileName, bool bAutoExtend)
        {
            INMTranscoderOptionSetOutputFileName OptionSetOutputFileName =
                options.GetOption("NMT.Option.SetOutputFileName..{9A3EF1F8-2EE8-4217-A8F4-DF89A4F4D26A}") as INMTranscoderOptionSetOutputFileName;

            if (OptionSetOutputFileName != null)
            {
                // bAutoExtend is passed along with the name unchanged; whatever it does is decided
                // inside the option.
                OptionSetOutputFileName.SetFileName(fileName, bAutoExtend);
            }
        }

        public static void SetRange(this INMTranscoderOptions options, long startRange, long endRange)
        {
            INMTranscoderOptionRange optionRange = options.GetOption("NMT.Option.Range..{90A21290-3F23-4786-A246-3D4C8E64AB30}") as INMTranscoderOptionRange;

            if (optionRange != null)
            {
                optionRange.SetRange(startRange, endRange);
            }
        }

        public static void GetRange(this INMTranscoderOptions options, ref long startRange, ref long endRange)
        {
            INMTranscoderOptionRange optionRange = options.GetOption("NMT.Option.Range..{90A21290-3F23-4786-A246-3D4C8E64AB30}") as INMTranscoderOptionRange;

            if (optionRange != null)
            {
                // If the range option is missing, the ref values keep whatever the caller put in,
                // which is why LimitRange seeds them with zero.
                optionRange.GetRange(out startRange, out endRange);
            }
        }

        public static void LimitRange(this INMTranscoderOptions options, long maxLength)
        {
            // Checks support through the id scan first, so an unsupported range leaves the options
            // untouched; otherwise the range is written back even when it did not change.
            if (options.IsOptionSupported("NMT.Option.Range..{90A21290-3F23-4786-A246-3D4C8E64AB30}"))
            {
                long startRange = 0;
                long endRange = 0;
                options.GetRange(ref startRange, ref endRange);
                // An end of -1 is always replaced, as is any span longer than maxLength. With
                // start 100, end -1 and max 50 the end becomes 150; with start 0, end 200 and max
                // 500 the end stays 200.
                if (endRange == -1 || endRange - startRange > maxLength)
                {
                    endRange = startRange + maxLength;
                }
                options.SetRange(startRange, endRange);
            }
        }

        public static void SetTargetFileErrorCallbackRegistry(this INMTranscoderOptions options, INMTCallbackTargetFileError callbackFunc)
        {
            INMTranscoderOptionCallbackRegistry optionCallbackRegistry =
                options.GetOption("NMT.Option.CallbackRegistry..{14D14527-AE75-4DC2-ABC0-08B0FAC0DED7}") as INMTranscoderOptionCallbackRegistry;

            if (optionCallbackRegistry != null)
            {
                // The callback is registered only if the registry option exists; nothing here ever
                // unregisters it.
                optionCallbackRegistry.Register(callbackFunc);
            }
        }

        public static NMT_ErrorCode GetErrorCode(this INMTranscoderOptions options)
        {
            INMTranscoderProgressOptionErrorReport ErrorReport =
                        options.GetOption("NMT.Option.Error.Report..{B009C759-BB1F-4619-918D-8EC4B6532A24}") as INMTranscoderProgressOptionErrorReport;

            return ErrorReport.GetErrorCode();
        }

        public static long GetEstimatedSize(this INMTranscoderOptions options)
        {
            INMTranscoderOptionEstimatedOutputSize estimatedSizeOption =
                        options.GetOption("NMT.Option.EstimateSize..{F786BA81-ECA2-4a9e-BE25-5922AC495FFB}") as INMTranscoderOptionEstimatedOutputSize;

            return estimatedSizeOption.GetEstimatedOutputSize();
        }

        public static INMTranscoderOptionVideoAnalysisResult GetVideoAnalysisResult(this INMTranscoderOptions options)
        {
            // Returns null when the option is unsupported; the cast below also yields null if the
            // option has another type.
            if (!options.IsOptionSupported("NMT.Option.VideoAnalysisResult..{E4D4EFB9-5831-45FF-B2FD-EE109CD8572D}"))
            {
                return null;
            }

            return options.GetOption("NMT.Option.VideoAnalysisResult..{E4D4EFB9-5831-45FF-B2FD-EE109CD8572D}") as INMTranscoderOptionVideoAnalysisResult;
        }

        public static void SetAudioOnly(this INMTranscoderOptions options, bool audioOnly)
        {
            // Support is checked first and the cast is checked after it, so either an absent
            // option or a mismatched type makes this a no-op.
            if (!options.IsOptionSupported("NMT.Option.Audio.Only..{17DCF920-C6D3-458B-8DDC-61B5DD73B293}"))
            {
                return;
            }

            INMTranscoderOptionAudioOnly option =
                options.GetOption("NMT.Option.Audio.Only..{17DCF920-C6D3-458B-8DDC-61B5DD73B293}") as INMTranscoderOptionAudioOnly;

            if (option != null)
            {
                option.SetAudioOnly(audioOnly);
            }
        }

        public static void SetOrder(this INMTranscoderOptions options, int index)
        {
            // Unlike most methods here, a null options object is accepted and ignored.
            if (options == null || !options.IsOptionSupported("NMT.Option.SetOrder..{06AE771C-C052-47F4-A437-2A2BF92359DA}"))
            {
                return;
            }

            INMTranscoderOptionSetOrder option =
                options.GetOption("NMT.Option.SetOrder..{06AE771C-C052-47F4-A437-2A2BF92359DA}") as INMTranscoderOptionSetOrder;

            if (option != null)
            {
                option.SetOrderNumber(index);
            }
        }

        public static int GetOrder(this INMTranscoderOptions options)
        {
            if (options == null || !options.IsOptionSupported("NMT.Option.SetOrder..{06AE771C-C052-47F4-A437-2A2BF92359DA}"))
            {
                // 0 is returned for null options, an unsupported option or a mismatched type, so
                // it cannot be told apart from a real order number of 0.
                return 0;
            }

            INMTranscoderOptionSetOrder option =
                options.GetOption("NMT.Option.SetOrder..{06AE771C-C052-47F4-A437-2A2BF92359DA}") as INMTranscoderOptionSetOrder;

            return (option == null) ? 0 : option.GetOrderNumber();
        }

        public static bool IsOptionSupported(this INMTranscoderOptions options, string nmt_option)
        {
            // Linear scan that compares ids by exact, case-sensitive string equality;
            // GetOptionCount is called again on every pass.
            for (int i = 0; i < options.GetOptionCount(); ++i)
            {
                if (options.GetOptionId(i) == nmt_option)
                {
                    return true;
                }
            }
            return false;
        }

        public static void SetWatermark(this INMTranscoderOptions options, int VideoWidth,int VideoHeight)
        {
            INMTranscoderOptionWatermark oWatermark = options.GetOption("NMT.Option.Watermark..{C6D06343-CA24-4817-A7F5-B688CCBC4A5F}") as INMTranscoderOptionWatermark;
            if (oWatermark != null)
            {
                // read image from project resources
                MemoryStream oStream = new MemoryStream();
                // Black pixels of the resource bitmap are made transparent; the bitmap is then
                // written as BMP into memory and the stream is rewound so reading starts at the
                // beginning.
                Bitmap oWallpaper = Properties.Resources.BackgroundImage;
                oWallpaper.MakeTransparent(Color.Black);
                oWallpaper.Save(oStream, ImageFormat.Bmp);
                oStream.Position = 0;

                // set to scale the image to fit within the video frame
                StreamAdapter adapter = new StreamAdapter(oStream, true);
                int imgWidth = oWallpaper.Width;
                int imgHeight = oWallpaper.Height;
                // Compares aspect ratios by cross-multiplying in long. A video wider than the
                // image fits the image to the video height, otherwise to the video width. For a
                // 1920x1080 video and a 400x300 image, 576000 > 432000, so the image becomes
                // 1440x1080.
                if ((long)VideoWidth * imgHeight > (long)imgWidth * VideoHeight)
                {
                    imgWidth = VideoHeight * imgWidth / imgHeight;
                    imgHeight = VideoHeight;
                }
                else
                {
                    imgHeight = VideoWidth * imgHeight / imgWidth;
                    imgWidth = VideoWidth;
                }
                 
                oWatermark.Enabled = true;
                oWatermark.Bitmap = adapter;
                // Centres the scaled image; in the example above the offset is (240, 0). Integer
                // division rounds odd margins down.
                oWatermark.put_Position((VideoWidth - imgWidth) / 2, (VideoHeight - imgHeight) / 2, imgWidth, imgHeight);
            }  
        }

        public static CropRect GetCrop(this INMTranscoderOptions options,ref CropRect rect)
        {
            INMTranscoderOptionCrop ocrop = options.GetOption("NMT.Option.Crop..{7CC64DC8-AA47-4825-9231-72CAD6B82E2A}") as INMTranscoderOptionCrop;
            if (ocrop != null)
            {
                // Fills the caller's rect in Top, Left, Bottom, Right order and returns it;
                // without the crop option the rect comes back unchanged.
                ocrop.GetCropRect(out rect.Top, out rect.Left, out rect.Bottom, out rect.Right);
            }

            return rect;
        }
        
        public static void SetCrop(this INMTranscoderOptions options,CropRect rect)
        {
            INMTranscoderOptionCrop ocrop =options.GetOption("NMT.Option.Crop..{7CC64DC8-AA47-4825-9231-72CAD6B82E2A}") as INMTranscoderOptionCrop;

            if (ocrop != null)
            {
                // Passes the sides in the same Top, Left, Bottom, Right order in which GetCrop
                // reads them.
                ocrop.SetCropRect(rect.Top,rect.Left,rect.Bottom,rect.Right);
            }
        }
    }
   
}
