/*
 * Replaces the captions of cached profile attribute items with localized enum descriptions.
 * LocalizeAllProfileAttributes runs the generic pass once for each listed setting type. Each pass
 * walks the values of ProfileAttributeItem<T>.dict and asks GetLocalizedDescription for the text
 * of items whose ID is an enum value. Captions are changed in place on the shared cached items, so
 * everything that holds those items sees the new text.
 */
using System;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Resolution = Ellemex.Recode.CommonContracts.Encoding.Resolution;
using Ellemex.Recode.Helper;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Class for small helper functions for localizing objects
    /// </summary>
    public static class AttributeLocalizer
    {
        #region AttributeLocalizer Methods

        /// <summary>
        /// Localize derscription of all cached ProfileAttributeItem<>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        private static void LocalizeCachedAttributes<T>()
        {
            // THIS ROUTINE IS PERFORMANCE-HOT-SPOT
            foreach (ProfileAttributeItem<T> item in ProfileAttributeItem<T>.dict.Values)
            {
                // For an ID that is not an enum value, including a null ID, the cast yields null
                // and the item keeps its current caption.
                Enum enumObj = item.ID as Enum;
                if (null != enumObj)
                {
                    var desc = enumObj.GetLocalizedDescription();
                    // An empty description leaves the existing caption in place instead of
                    // blanking it.
                    if (!string.IsNullOrEmpty(desc))
                    {
                        item.Caption = desc;
                    }
                }
            }
        }

        /// <summary>
        /// LocalizeProfileAttributes
        /// </summary>
        public static void LocalizeAllProfileAttributes()
        {
            // Each call covers only the cache of that one closed generic type, so a type missing
            // from this list keeps the captions it already had.
            LocalizeCachedAttributes<ContainerFormats>();
            LocalizeCachedAttributes<VideoEncoding>();
            LocalizeCachedAttributes<EncodingPassValues>();
            LocalizeCachedAttributes<FrameRate>();
            LocalizeCachedAttributes<AspectSelection>();
            LocalizeCachedAttributes<Resolution>();
            LocalizeCachedAttributes<ResizingMethod>();
            LocalizeCachedAttributes<Deinterlacing>();
            LocalizeCachedAttributes<BitrateMode>();
            LocalizeCachedAttributes<BitrateMode>();
            LocalizeCachedAttributes<AudioBitRate>();
            LocalizeCachedAttributes<AudioEncoding>();
            LocalizeCachedAttributes<AudioSamplingRate>();            
            LocalizeCachedAttributes<OutputFitToTargetSize>();
            LocalizeCachedAttributes<OutputSplitSize>();
            LocalizeCachedAttributes<AudioChannel>();
            LocalizeCachedAttributes<OutputSizeTypes>();            
        }

        #endregion
    }
}
