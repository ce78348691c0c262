/*
 * Supplies the enabled titles of a DVD rip job, with their transcoder and root configurator, to
 * PttTranscodingBase.
 */
using Ellemex.Recode.Encoding;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ellemex.Recode.Helper.JobProcessing
{
    class DVDRipTask : PttTranscodingBase
    {
        public DVDRipTask(double progressRange, Ellemex.Recode.ViewModels.MediaContentJobVM jobViewModel)
            : base(progressRange, jobViewModel)
        {
        }

        protected override IEnumerable<Ellemex.Recode.Encoding.IPttConfigurableItem> GetItemsForTranscoding(out NMTTranscoderLib.INMTranscoderItemConfigurator pttRootConfigurator)
        {
            // Expects the job's media source to be a PttDvdMediaSource, since the transcoder, the
            // titles and the root configurator are all taken from it; the Where filter is lazy and
            // runs when the titles are enumerated.
            PttDvdMediaSource source = _jobViewModel.MediaSource as PttDvdMediaSource;
            _transcoder = source.Transcoder;
            IEnumerable<PttItem> titles = source.MediaTitles(true).Where(a => a.Enabled);
            pttRootConfigurator = source.PttConfigurator;
            return titles;
        }
    }
}
