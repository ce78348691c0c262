/*
 * Shows messages and yes/no queries through a COM interface. No director exists at construction.
 * Each DisplayMessage or QueryUserYesNo call builds a fresh MessageViewDirector through
 * PerformInMainThread and composes it, and the normal show path throws. The progress-bar methods
 * act on the most recently created director and do nothing before the first message.
 */
using System;
using System.Runtime.InteropServices;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.Utils.Client.Abstract;
using MITETORMetaDataLib;
using MITETOR.MetaDataWPF;
using MITETOR.MetaDataWPF.View;
using MITETOR.MetaDataWPF.ViewModel;

namespace MITETOR.MetaDataWPF.Interop
{
    [ComVisible(true)]
    [Guid("FAC232A6-5FC4-4b0b-B2D6-15D6FE031F87")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MessageView : BaseWPFDialog<IMessageViewDirector>, INOSMDMessageView
    {
        public MessageView() : base(null) { }

        #region BaseWPFDialog

        protected override void DoShowDialog(Boolean isModal)
        {
            // Passing this as its only way in keeps every view going through the
            // InitializeDirector path.
            throw new NotImplementedException("This dialog can only be opened by calling DisplayMessage or QueryUserYesNo");
        }

        #endregion

        #region INOSMDMessageView

        public void DisplayMessage(NOSMDMessageType severity, string message, string title)
        {
            PerformInMainThread(() =>
            {
                InitializeDirector();
                Director.ComposeView(true, Owner, false, message, title);
            });
        }

        public void HideProgessbar()
        {
            if (Director == null)
                return;

            lock (objDirectorLock)
            {
                if (Director != null)
                    Director.HideProgressBar();
            }
        }

        public bool QueryUserYesNo(NOSMDMessageType severity, string message, string title)
        {
            var wasYesButtonClicked = false;
            PerformInMainThread(() =>
            {
                InitializeDirector();
                Director.ComposeView(true, Owner, true, message, title);
                // YesButtonClicked is read right after ComposeView inside the same action. The
                // result stays false unless the director reports true.
                wasYesButtonClicked = Director.YesButtonClicked;
            });

            return wasYesButtonClicked;
        }

        public void ShowProgressbar()
        {
            PerformInMainThread(() =>
            {
                if (Director == null)
                    return;

                lock (objDirectorLock)
                {
                    if (Director != null)
                        Director.ShowProgressBar();
                }
            });
        }
        #endregion

        #region Private Methods
        
        private void InitializeDirector()
        {
            // Replaces any earlier director, so progress-bar calls afterwards target this new one.
            Director = new MessageViewDirector(new ViewFactory(), new ViewModelFactory(null));
        }

        #endregion
    }
}
