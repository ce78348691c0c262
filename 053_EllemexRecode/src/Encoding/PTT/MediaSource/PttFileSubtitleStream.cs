/*
 * Represents a subtitle stream of a probed file, taking its language from the configurator's
 * three-letter code and using that language's display name as the item name.
 */
using Ellemex.Framework.SmmContracts;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Encoding.PTT.Helpers;
using Ellemex.Recode.Helper;
using NMTTranscoderLib;

namespace Ellemex.Recode.Encoding.PTT.MediaSource
{
	class PttFileSubtitleStream : PttFileItem, ISubtitleStream
	{
		private IPropertyContainer retrievedMetaData;

		public PttFileSubtitleStream(IPropertyContainer streamMetaData
					, INMTranscoderItemConfigurator configurator
					, PttFileItem parent
					, PttFileItem previous
					, string uniqueId)
			: base(streamMetaData, configurator, parent, previous, uniqueId)
		{
			this.retrievedMetaData = streamMetaData;

			string langCode = MetadataHelper.GetMetaInfoStringValue(configurator, "NMT.MetaData.StreamLanguage");
			LanguageHelper.Language lang = LanguageHelper.LanguageFromThreeLetterCode(langCode);
			// The item is named after its language only; the two-letter code is kept separately in
			// TwoLetterLC.
			this.Name =	Language = lang.DisplayName;
			TwoLetterLC = lang.Iso639Alpha2;
		}

		public string Language
		{
			get;
			private set;
		}

		public string TwoLetterLC
		{
			get;
			private set;
		}

		/// <summary>
		/// Always Unknown for streams read from a file.
		/// </summary>
		public SubtitleExtension Extension
		{
			get { return SubtitleExtension.Unknown; }
		}
	}
}
