/*
 * Builds the home-view group for converting media files, and rebuilds its task list from license
 * checks every time Tasks is read. Each license limitation is queried: LimNoHidden leaves the
 * matching tasks out, LimOK creates them as licensed, and any other state shows them as
 * unlicensed. The mini hub task receives a static first-start flag, so only the first list built
 * in the process can launch the mini hub automatically.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Contracts;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForConvertMediaFiles;
using Ellemex.Recode.Resources;
using Ellemex.Recode.ViewModels;

using Ellemex.Recode.Properties;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess
{
    public class ConvertMediaFilesTaskGroup : IHomeViewGroup
    {
        public string Title
        {
            get { return StringLoader.LoadString("idsMediaFilesTitle"); }
        }

        public ImageSource Icon
        {
            // A new bitmap is created on every read.
            get { return new BitmapImage(new Uri(@"/Resources/Icons/Icon_Audio_Video_24x24.png", UriKind.Relative)); }
        }

        public IEnumerable<IHomeViewTask> Tasks
        {
            get
            {
               

                IList<IHomeViewTask> tasks = new List<IHomeViewTask>();

                //add import audio and Import video
                var licensed = LicenseHelper.CheckLimitationState(LicenseLimitationId.VideoImport, true);
                if (licensed != RecodeLimitationState.LimNoHidden)
                {
                    tasks.Add(new ImportLocalVideoFiles(licensed == RecodeLimitationState.LimOK));
                    tasks.Add(new ImportLocalAudioFiles(licensed == RecodeLimitationState.LimOK));
                }
                //add import from mini hub
                licensed = LicenseHelper.CheckLimitationState(LicenseLimitationId.ImportFromMiniHubVideo, true);
                if (licensed != RecodeLimitationState.LimNoHidden)
                {
                    tasks.Add(new ImportFromMiniHub(licensed == RecodeLimitationState.LimOK, _sfirstStart));
                    // Cleared once the first mini hub task is built, so every later Tasks read
                    // passes false, including reads on other instances.
                    _sfirstStart = false;
                }
                //add import from web 
                licensed = LicenseHelper.CheckLimitationState(LicenseLimitationId.OnlineService, true);
                if (licensed != RecodeLimitationState.LimNoHidden)
                {
                    tasks.Add(new ImportFilesFromWeb(licensed == RecodeLimitationState.LimOK));
                }
                return tasks;
            }
        }

        private static bool _sfirstStart = true;
    }
}
