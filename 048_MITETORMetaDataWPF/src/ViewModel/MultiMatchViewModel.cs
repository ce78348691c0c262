/*
 * Shows a list of candidate disc matches and lets the user pick one. The picked disc is shown
 * through a read-only disc view model, created on first use and cached by disc Id. Three commands
 * (Accept, Cancel, add own CD) each set a shared flag and then raise their event. When the view
 * closes, the close is passed to the shown disc view model, and a close that follows no command is
 * reported as a cancel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using MITETOR.StringResources;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class MultiMatchViewModel : ViewModelBase, IMultiMatchViewModel
    {
        #region Fields

        private ICommand _acceptCommand;
        private ICommand _cancelCommand;
        private ICommand _addOwnCDCommand;
        private DiscInfo _selectedDisc;
        private int _selectedIndex;
        /// <summary>
        /// Set by every command before it raises its event, so a view closed from inside a handler
        /// does not also raise CancelButtonPressed in ViewDidClose.
        /// </summary>
        private bool _buttonWasPressed;

        #endregion

        #region Properties

        private IViewModelFactory ViewModelFactory { get; set; }
        private IList<DiscInfo> DiscInfoList { get; set; }
        /// <summary>
        /// Keyed by DiscInfo.Id, so discs sharing an Id share one view model. Entries are never
        /// removed while this instance lives.
        /// </summary>
        private IDictionary<string, IDiscInfoViewModel> CachedDiscInfos { get; set; }
        private IWindow MultiMatchView { get; set; }
        private IImageResourceProvider ImageResourceProvider { get; set; }

        #endregion

        #region Constructors

        public MultiMatchViewModel(IViewModelFactory viewModelFactory, IList<DiscInfo> discInfoList, IImageResourceProvider imageResourceProvider)
        {
            ViewModelFactory = viewModelFactory;
            DiscInfoList = discInfoList;
            CachedDiscInfos = new Dictionary<string, IDiscInfoViewModel>();
            ImageResourceProvider = imageResourceProvider;
            _buttonWasPressed = false;

            // Preselects the first match so DiscInfo has something to show. With an empty list
            // SelectedDisc stays null.
            if (discInfoList.Count > 0)
            {
                SelectedDisc = discInfoList[0];
            }
        }

        #endregion

        #region Override CommonMethods

        public override void ViewDidClose()
        {
            base.ViewDidClose();

            // Forwards the close to the shown disc view model; with an empty list DiscInfo is null
            // and nothing is forwarded.
            if (DiscInfo != null) { DiscInfo.ViewDidClose(); }

            // Closing the window without using any command counts as a cancel. After Accept,
            // Cancel or add own CD no second event is raised.
            if (!_buttonWasPressed && CancelButtonPressed != null)
            {
                CancelButtonPressed();
            }
        }

        #endregion

        #region Accept/Cancel/DisplayOwnResults button Handling

        public event Action AcceptButtonPressed;
        public event Action CancelButtonPressed;
        public event Action SubmitButtonPressed;

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Builds a fresh collection on every read, in list order, so each get returns a different
        /// instance holding a snapshot of DiscInfoList.
        /// </summary>
        public ObservableCollection<DiscInfo> MatchedDiscs
        {
            get
            {
                var matchedDiscs = new ObservableCollection<DiscInfo>();

                foreach (DiscInfo disc in DiscInfoList)
                {
                    matchedDiscs.Add(disc);
                }

                return matchedDiscs;
            }
        }

        /// <summary>
        /// Creates the view model lazily. Example: selecting disc A, then B, then A again calls the
        /// factory twice, and the third read returns the cached view model for A.
        /// </summary>
        public IDiscInfoViewModel DiscInfo
        {
            get
            {
                // Only the list's emptiness is checked here. When the list is not empty, the
                // selected disc's Id is used as the cache key.
                if (DiscInfoList.Count <= 0)
                {
                    return null;
                }

                DiscInfo disc = SelectedDisc;

                if (!CachedDiscInfos.ContainsKey(disc.Id))
                {
                    CachedDiscInfos[disc.Id] = ViewModelFactory.CreateDiscInfoViewModel(disc);
                    // Match candidates are shown read-only; the flag is set only when the view
                    // model is first created.
                    CachedDiscInfos[disc.Id].IsEditable = false;
                }

                return CachedDiscInfos[disc.Id];
            }
        }

        public DiscInfo SelectedDisc
        {
            get
            {
                return _selectedDisc;
            }
            set
            {
                if (_selectedDisc == value)
                {
                    return;
                }

                _selectedDisc = value;
                OnPropertyChanged("SelectedDisc");
                // Raising DiscInfo makes bindings read the getter again, which creates or fetches
                // the view model for the new selection.
                OnPropertyChanged("DiscInfo");
            }
        }

        /// <summary>
        /// Stored separately from SelectedDisc; this class does not keep the two in step.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                if (_selectedIndex == value)
                {
                    return;
                }

                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        public ICommand AddOwnCDCommand
        {
            get
            {
                if (_addOwnCDCommand == null)
                {
                    // The flag is set before the event, so ViewDidClose will not also report a
                    // cancel.
                    _addOwnCDCommand = new RelayCommand(param => { _buttonWasPressed = true; if (SubmitButtonPressed != null) { SubmitButtonPressed(); } });
                }

                return _addOwnCDCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand =new RelayCommand(param => { _buttonWasPressed = true; if (CancelButtonPressed != null) { CancelButtonPressed(); } });
                }

                return _cancelCommand;
            }
        }

        public ICommand AcceptCommand
        {
            get
            {
                if (_acceptCommand == null)
                {
                    _acceptCommand = new RelayCommand(param => { _buttonWasPressed = true; if (AcceptButtonPressed != null) { AcceptButtonPressed(); } });
                }

                return _acceptCommand;
            }
        }

        #endregion
    }
}
