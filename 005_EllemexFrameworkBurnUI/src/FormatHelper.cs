/*
 * Formats durations as clock strings and builds icon name bases for discs. DiscTypeToIconNameBase
 * joins a logical format prefix with the media family label from MediaTypeToUnlocalizedString for
 * the data and blank formats, and uses fixed names for the others.
 */
using System;
using EvdaZa.Extensions;
using MediaType = Ellemex.Framework.Burn.ViewModel.MediaType;
using LogicalFormatType = Ellemex.Framework.Burn.ViewModel.LogicalFormatType;

namespace Ellemex.Framework.Burn.UI
{
    static class FormatHelper
    {
        #region internals

        internal static string GetTimeSpanAsFormatedString(TimeSpan timeSpan)
        {
            // Hours come from truncated TotalHours, so they are not wrapped at 24. For example, 1h
            // 2m 3s gives "01:02:03", 26h gives "26:00:00", and 45s gives "00:45", with no hour
            // part below one hour.
            if ((int)timeSpan.TotalHours > 0)
            {
                return string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else
            {
                return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            }
        }

        //these are not localized and not representing the medium type as a whole
        internal static string MediaTypeToUnlocalizedString(MediaType mediaType)
        {
            // Only three labels come out. DDCD and DDCD_R are grouped with DVD, the BD values give
            // "BD", and MT_UNKNOWN plus every value not listed fall back to "CD".
            if (mediaType == MediaType.MT_CD_ANY ||
                mediaType == MediaType.MT_CD_R ||
                mediaType == MediaType.MT_CD_RW ||
                mediaType == MediaType.MT_CD_ROM)
            {
                return "CD";
            }
            else if (mediaType == MediaType.DDCD ||
                     mediaType == MediaType.DDCD_R ||
                     mediaType == MediaType.MT_DVD_ROM ||
                     mediaType == MediaType.MT_DVD_P_R ||
                     mediaType == MediaType.MT_DVD_RAM ||
                     mediaType == MediaType.MT_DVD_P_R9 ||
                     mediaType == MediaType.MT_DVD_M_R ||
                     mediaType == MediaType.MT_DVD_M_RW ||
                     mediaType == MediaType.MT_DVD_M_R9)
            {
                return "DVD";
            }
            else if (mediaType == MediaType.MT_BD_ROM ||
                 mediaType == MediaType.BD_ROM_DL)
            {
                return "BD";
            }
            else if (mediaType == MediaType.MT_BD_R)
            {
                return "BD";
            }
            else if (mediaType == MediaType.MT_BD_RE)
            {
                return "BD";
            }
            else if (mediaType == MediaType.MT_UNKNOWN)
            {
                return "CD";
            }
            else
            {
                return "CD";
            }
        }

        internal static string DiscTypeToIconNameBase(LogicalFormatType formatType, MediaType mediaType)
        {
            string retval = "";

            // Data, MultiSession and Blank get the media family appended; the other formats ignore
            // mediaType. For example, Empty with MT_DVD_P_R gives "BlankDVD", while an unlisted
            // format gives "UnknownCD".
            switch (formatType) 
            {
                case LogicalFormatType.Audio:
                        retval = "AudioCD"; 
                    break;
                case LogicalFormatType.CDExtra:
                        retval = "CDExtra"; 
                    break;
                case LogicalFormatType.DataMultisession:
                        retval = "MultiSession" + MediaTypeToUnlocalizedString(mediaType); 
                    break;
                case LogicalFormatType.DataSingleSession:
                        retval = "Data" + MediaTypeToUnlocalizedString(mediaType);
                    break;
                case LogicalFormatType.Empty:
                        retval = "Blank" + MediaTypeToUnlocalizedString(mediaType); 
                    break;
                case LogicalFormatType.MixedMode:
                        retval = "MixedMode"; 
                    break;
                case LogicalFormatType.UnsupportedDisc:
                        retval = "InsertDisc"; 
                    break;
                default:
                        retval = "UnknownCD"; 
                    break;
            }
            return retval;
        }

        #endregion
    }
}
