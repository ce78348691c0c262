/*
 * Runs a transcoding job for a DVD media source, writing output into one target folder. Start
 * deletes any existing target folder and then hands over to the base task, but only when a job
 * view model is present. GetItemsForTranscoding takes the transcoder from the DVD media source and
 * returns that source as the single configurable item, together with its root configurator.
 * PrepareItemsForTranscoding records the target folder as an added file, and GetTargetPath returns
 * it with a trailing slash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.ViewModels;
using Ellemex.Framework.Toolkit;
using System.IO;

namespace Ellemex.Recode.Helper.JobProcessing
{
    public class DVDShrinkTask : PttTranscodingBase
    {
        private string _targetPath = "";

        public DVDShrinkTask(double progressRange, MediaContentJobVM jobViewModel, string targetPath)
            : base(progressRange, jobViewModel)
        {
            _targetPath = targetPath;
        }

        protected override IEnumerable<IPttConfigurableItem> GetItemsForTranscoding(out NMTTranscoderLib.INMTranscoderItemConfigurator pttRootConfigurator)
        {
            // Set Transcoder
            var currentDvdMediaSource = _jobViewModel.MediaSource as Ellemex.Recode.Encoding.PttDvdMediaSource;
            _transcoder = currentDvdMediaSource.Transcoder;

            // Create IPttConfigurableItem
            var configItem = _jobViewModel.MediaSource as IPttConfigurableItem;
            pttRootConfigurator = configItem.PttConfigurator;
            return new List<IPttConfigurableItem> { configItem };
        }

        protected override void PrepareItemsForTranscoding(IEnumerable<IPttConfigurableItem> items, string path)
        {
            // The items and path arguments are not used; only the target folder is recorded.
            _addedFiles.Add(_targetPath);
        }

        protected override string GetTargetPath()
        {
            return DefaultPaths.AddTrailingSlash(_targetPath);
        }

        public override void Start()
        {
            if (_jobViewModel != null)
            {
                // Removing the whole folder recursively clears output from any earlier run. If
                // deletion fails, the error is logged and the task still starts.
                if (Directory.Exists(_targetPath))
                {
                    try
                    {
                        Directory.Delete(_targetPath, true);
                    }
                    catch (IOException)
                    {
                        Logger.Error("Could not delete temp output folder!");
                    }
                    catch (UnauthorizedAccessException)
                    {
                        Logger.Error("Could not delete temp output folder!");
                    }
                }

                // When _jobViewModel is null, Start returns without doing anything.
                base.Start();
            }
        }
    }
}
