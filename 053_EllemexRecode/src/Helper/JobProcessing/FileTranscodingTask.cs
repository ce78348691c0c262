/*
 * Supplies the items to transcode for a single imported file. The job's media source, taken as a
 * PttFileMediaSource, provides both the transcoder stored in the base class's _transcoder and the
 * root configurator returned through the out parameter.
 */
using System.Collections.Generic;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.ViewModels;
using NMTTranscoderLib;

namespace Ellemex.Recode.Helper.JobProcessing
{
    internal class FileTranscodingTask : PttTranscodingBase
    {
        public FileTranscodingTask(double progressRange, MediaContentJobVM jobViewModel)
            : base(progressRange, jobViewModel)
        {
        }

        protected override IEnumerable<IPttConfigurableItem> GetItemsForTranscoding(
            out INMTranscoderItemConfigurator pttRootConfigurator)
        {
            var fileMediaSource = _jobViewModel.MediaSource as PttFileMediaSource;

            _transcoder = fileMediaSource.Transcoder;
            pttRootConfigurator = fileMediaSource.PttConfigurator;

            // Only the source's first child is transcoded, passed as a one-item list.
            return new List<IPttConfigurableItem> {
                fileMediaSource.FirstChild as IPttConfigurableItem }; ;
        }
    }
}
