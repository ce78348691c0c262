/*
 * COM-visible WPF dialog for editing the tags of a set of song files. The constructor copies the
 * file paths and registers Cleanup for when the director reports the view closed. DoShowDialog
 * loads a genre map from a newly initialised CD lookup object and has the director compose the
 * view on the main thread. After Cleanup clears the Director, showing the view again throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MITETOR.MetaDataWPF.Factory;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.Interop.Interface;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using MITETORMetaDataLib;
using NMCoFoundationLib;

namespace MITETOR.MetaDataWPF.Interop
{
    [Guid("DB99100C-9824-4c01-93BF-FEEFA9F8E205"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class EditSongView : BaseWPFDialog<IEditSongViewDirector>, IEditSongView
    {
        #region Properties

        private IList<string> Files { get; set; }

        #endregion

        public EditSongView(IEditSongViewDirector director, string[] files)
            : base(director)
        {
            Director.ViewDidClose = () => Cleanup();

            // A null or empty array gives an empty list, so Files is never null.
            if (files == null || files.Length == 0)
            {
                Files = new List<string>();
            }
            else
            {
                Files = files.ToList();
            }
            
        }

        protected override void DoShowDialog(bool isModal)
        {
            // Director is null after Cleanup, so a closed view cannot be reopened.
            if (Director == null)
            {
                throw new InvalidOperationException("Once the view has been closed it can't be shown again. Create a new instance of EditSongView");
            }

            IDictionary<string, string> genreDic = GetGenreList();
            PerformInMainThread(() => Director.ComposeView(isModal, Owner, Files, genreDic));
        }

        /// <summary>
        /// Any exception while creating or querying the lookup object is swallowed, and an empty
        /// dictionary is returned because genres is replaced only on success.
        /// </summary>
        private IDictionary<string, string> GetGenreList()
        {
            IDictionary<string, string> genres = new Dictionary<string, string>();
            try
            {
                INOSMDCdLookup cdInfo = new NOSMDCdIdClass();
                // The logo setting is turned off only if the lookup object supports that
                // interface.
                INOSMDGracenoteLogoSettings logoSettings = cdInfo as INOSMDGracenoteLogoSettings;
                if (logoSettings != null)
                {
                    logoSettings.EnableLogo = false;
                }
                cdInfo.Init(true, null, null);
                NMCoFoundationConverter converter = new NMCoFoundationConverter();
                INMCFConstStringStringDictionary result = cdInfo.GetGenreMapping();
                genres = converter.StringStringDictionaryToCSDictionary(result);
            }
            catch (Exception)
            {
            }
            return genres;
        }

        /// <summary>
        /// Some cleanup when the director calls back to say it no
        /// longer exists
        /// </summary>
        private void Cleanup()
        {
            // The lock keeps Director from being cleared while other code holding objDirectorLock
            // is using it.
            lock (objDirectorLock)
            {
                Director = null;
            }
            Files.Clear();
        }
    }
}
