/*
 * Lets an external controller, reached through COM interfaces, have the user pick one disc from a
 * list of matches in a WPF director. Init turns the controller's disc list into SimpleDiscInfo
 * entries and stores the genres, and DoShowDialog passes both to the director. Accept, cancel and
 * submit presses are forwarded to the controller on the construction thread, then the view is
 * closed. SelectedIndex reads the director's choice. When the view closes, Cleanup detaches the
 * handlers and nulls Director, after which the view cannot be shown again and SelectedIndex
 * returns 0.
 */
using System;
using System.Runtime.InteropServices;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETORMetaDataLib;
using NMCoFoundationLib;
using System.Collections.Generic;

namespace MITETOR.MetaDataWPF.Interop
{
    [ComVisible(true)]
    [Guid("7A5B54C7-EEC5-490f-9002-0D6D8D77B12E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MultipleMatchView : BaseWPFDialog<IMultiMatchDirector>, INOSMDMultipleMatchView
    {
        private INOSMDMultipleMatchController ExternalController { get; set; }
        private INMCoFoundationConverter Converter { get; set; }
        private ISimpleDiscInfoFactory SimpleDiscInfoFactory { get; set; }
        private IDictionary<string, string> Genres { get; set; }
        private IList<SimpleDiscInfo> SimpleDiscInfoList { get; set; }

        /// <summary>
        /// The handlers are kept in fields so that Cleanup can remove the same delegate instances
        /// with -=. A new lambda would not match and could not be removed.
        /// </summary>
        private readonly Action acceptButtonHandler;
        private readonly Action cancelButtonHandler;
        private readonly Action submitButtonHandler;

        public MultipleMatchView(IMultiMatchDirector director, ISimpleDiscInfoFactory simpleDiscInfoFactory, INMCoFoundationConverter converter)
            : base(director)
        {
            acceptButtonHandler = () => FireAcceptButtonPressed();
            cancelButtonHandler = () => FireCancelButtonPressed();
            submitButtonHandler = () => FireSubmitButtonPressed();

            Director.AcceptButtonPressed += acceptButtonHandler;
            Director.CancelButtonPressed += cancelButtonHandler;
            Director.SubmitButtonPressed += submitButtonHandler;
            // Unlike the button events, ViewDidClose is assigned, replacing any earlier handler.
            Director.ViewDidClose = () => Cleanup();

            Converter = converter;
            SimpleDiscInfoFactory = simpleDiscInfoFactory;
            Genres = new Dictionary<string, string>();
            SimpleDiscInfoList = new List<SimpleDiscInfo>();
        }

        #region BaseWPFDialog

        protected override void DoShowDialog(Boolean isModal)
        {
            // Director is only null after Cleanup has run.
            if (Director == null)
                throw new InvalidOperationException("Once the view has been closed it can't be shown again. Create a new instance of MultipleMatchView");

            PerformInMainThread(() => Director.ComposeView(true, Owner, SimpleDiscInfoList, Genres));
        }

        #endregion
        
        #region INOSMDMultipleMatchView

        /// <summary>
        /// This overload works directly on the calling thread. The three-argument overload wraps it
        /// in PerformInMainThread.
        /// </summary>
        public void Init(INOSMDDiscList pMatches, INOSMDMultipleMatchController pController)
        {
            ExternalController = pController;
            SimpleDiscInfoList = SimpleDiscInfoFactory.CreateSimpleDiscInfoList(pMatches);
        }

        public void Init(INOSMDDiscList pMatches, INOSMDMultipleMatchController pController, INMCFConstStringStringDictionary pAvailableGenres)
        {
            PerformInMainThread(() =>
            {
                Init(pMatches, pController);
                Genres = Converter.StringStringDictionaryToCSDictionary(pAvailableGenres);
            });
        }

        public uint SelectedIndex
        {
            get
            {
                // Returns 0 both for a closed view and for a selection at index 0, so the two
                // cases look the same to the caller.
                if (Director == null)
                    return 0;

                uint selectedIndex = 0;
                PerformInMainThread(() =>
                {
                    lock (objDirectorLock)
                    {
                        if (Director != null)
                            selectedIndex = (uint)Director.SelectedCDIndex();
                    }
                });

                return selectedIndex;
            }
        }

        #endregion
        
        #region Deal With Buttons

        private void FireAcceptButtonPressed()
        {
            if (ExternalController != null)
                PerformInConstructionThread(() =>
                {
                    // The controller gets this view before the close is requested. An exception
                    // from the controller is not caught and stops the close. The cancel and submit
                    // paths follow the same order.
                    ExternalController.AcceptButtonPressed(this);
                    PerformInMainThread(() =>
                    {
                        lock (objDirectorLock)
                        {
                            if (Director != null)
                                Director.CloseView();
                        }
                    }, false);
                });
        }

        private void FireCancelButtonPressed()
        {
            if (ExternalController != null)
                PerformInConstructionThread(() =>
                {
                    ExternalController.CancelButtonPressed(this);
                    PerformInMainThread(() =>
                    {
                        lock (objDirectorLock)
                        {
                            if (Director != null)
                                Director.CloseView();
                        }
                    }, false);
                });
        }

        private void FireSubmitButtonPressed()
        {
            if (ExternalController != null)
                PerformInConstructionThread(() =>
                {
                    ExternalController.SubmitButtonPressed(this);
                    PerformInMainThread(() =>
                    {
                        lock (objDirectorLock)
                        {
                            if (Director != null)
                                Director.CloseView();
                        }
                    }, false);
                });
        }

        #endregion

        #region Cleanup
        
        private void Cleanup()
        {
            // Runs on the thread that raised ViewDidClose, not through
            // PerformInConstructionThread. Director is dereferenced here before the lock, then
            // nulled under objDirectorLock so the guarded calls see the change.
            Director.AcceptButtonPressed -= acceptButtonHandler;
            Director.CancelButtonPressed -= cancelButtonHandler;
            Director.SubmitButtonPressed -= submitButtonHandler;

            lock (objDirectorLock)
                Director = null;
        }

        #endregion
    }
}
