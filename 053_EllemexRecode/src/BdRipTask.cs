/*
 * Supplies the base transcoding flow with its work: it reads the job's source as a
 * PttBdMediaSource, takes over that source's transcoder, and returns only the enabled titles plus
 * the source's root configurator.
 */
using Ellemex.Framework;
using System.Windows.Forms;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Encoding.PTT.MediaSource;
using Ellemex.Recode.Helper.JobProcessing;
using Ellemex.Recode.ViewModels;
using NMTTranscoderLib;
using Ellemex.Recode.Properties;
using System.Linq;
using System.Collections.Generic;

namespace
Ellemex.Recode.Helper.JobProcessing
{
  class BdRipTask : PttTranscodingBase
  {
    public BdRipTask(double progressRange, MediaContentJobVM jobViewModel)
      : base(progressRange, jobViewModel)
    {
    }

    protected override IEnumerable<IPttConfigurableItem> GetItemsForTranscoding(
      out INMTranscoderItemConfigurator pttRootConfigurator)
    {
      PttBdMediaSource mediaSource = (_jobViewModel.MediaSource as PttBdMediaSource);

      // Must happen here: the base class uses _transcoder after this call to set the target folder
      // and to start, stop and pause the run.
      _transcoder = mediaSource.Transcoder;

      // Deep clone selected titles
      var result = from r in mediaSource.MediaTitles(true) where r.Enabled select r;

      pttRootConfigurator = mediaSource.PttConfigurator;

      return result;
    }
  }
}
