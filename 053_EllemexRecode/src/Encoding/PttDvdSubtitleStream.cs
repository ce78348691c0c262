/*
 * Describes one DVD subtitle stream through its PTT configurator's metadata, reading language and
 * extension afresh on each access. The extension arrives as a metadata key string, which a static
 * table maps to the subtitle extension enum.
 */
using System;
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.Helper;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Encoding
{
    class PttDvdSubtitleStream : PttDvdItem, ISubtitleStream
    {
        public PttDvdSubtitleStream(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous) : 
            base(_configurator, parent, previous) { }

        /// <summary>
        /// Language as the metadata gives it; TwoLetterLC reads a separate two-letter ISO 639 key
        /// rather than deriving it from Language.
        /// </summary>
        public string Language { get { return PttConfigurator.GetMetaInfoStringValue("DvdItem.MetaData.Subtitle.Language"); } }
        public string TwoLetterLC { get { return PttConfigurator.GetMetaInfoStringValue("DvdItem.MetaData.Subtitle.ISO639Alpha2"); } }
 

        /// <summary>
        /// Shared by all instances; ten exact-match entries, and any key not listed, including a
        /// differently cased one, maps to SubtitleExtension.Unknown.
        /// </summary>
        static PttStringToTypeConverter<SubtitleExtension> _converterExtension = new PttStringToTypeConverter<SubtitleExtension>(SubtitleExtension.Unknown)
        {
            {"DvdItem.MetaData.Subtitle.Extension.Normal",SubtitleExtension.Normal},
            {"DvdItem.MetaData.Subtitle.Extension.Big",SubtitleExtension.Big},
            {"DvdItem.MetaData.Subtitle.Extension.Child",SubtitleExtension.Children},
            {"DvdItem.MetaData.Subtitle.Extension.ClosedNormal",SubtitleExtension.ClosedNormal},
            {"DvdItem.MetaData.Subtitle.Extension.ClosedBig",SubtitleExtension.ClosedBig},
            {"DvdItem.MetaData.Subtitle.Extension.ClosedChild",SubtitleExtension.ClosedChildren},
            {"DvdItem.MetaData.Subtitle.Extension.Forced",SubtitleExtension.Forced},
            {"DvdItem.MetaData.Subtitle.Extension.DirCommentNormal",SubtitleExtension.DirectorsCommentNormal},
            {"DvdItem.MetaData.Subtitle.Extension.DirCommentBig",SubtitleExtension.DirectorsCommentBig},
            {"DvdItem.MetaData.Subtitle.Extension.DirCommentChild",SubtitleExtension.DirectorsCommentChildren}
 
        };

        public SubtitleExtension Extension
        {
            get 
            {
                // For example a value of DvdItem.MetaData.Subtitle.Extension.Forced becomes
                // SubtitleExtension.Forced.
                string extensionPath = PttConfigurator.GetMetaInfoStringValue("DvdItem.MetaData.Subtitle.Extension"); 
                return _converterExtension.Convert(extensionPath);
            }
        }
    }
}
