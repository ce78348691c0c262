/*
 * Holds a per-track cell that first shows a status text and can switch to a list of matches to
 * choose from. It starts with the status visible and the matches hidden, and SwitchToMatchList
 * flips the two. Choosing a match raises MatchSelectionDidChange with the new value before the
 * property change is announced.
 */
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class MatchAndStatusViewModel : ViewModelBase, IMatchAndStatusView
    {
        #region PUBLIC PROPERTIES
        public IList<string> Matches { get; private set; }
        #endregion

        #region PROPERTIES
        private string _status;
        private string _selectedMatch;
        private Visibility _statusVisibility;
        private Visibility _matchVisibility;
        #endregion

        /// <summary>
        /// SelectedMatch is set last, when no handler can be attached yet, so the initial match
        /// raises no MatchSelectionDidChange.
        /// </summary>
        public MatchAndStatusViewModel(IList<string> matches, string initialMatch)
        {
            Matches = matches;
            Status = string.Empty;
            MatchVisibility = Visibility.Hidden;
            StatusVisibility = Visibility.Visible;
            SelectedMatch = initialMatch;
        }

        #region PUBLIC EVENTS
        public event Action<string> MatchSelectionDidChange;
        #endregion
        
        #region PUBLIC PROPERTIES
        
        public string Status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        public string SelectedMatch
        {
            get
            {
                return _selectedMatch;
            }
            set
            {
                // Setting the same string again does nothing, so subscribers hear only real
                // changes.
                if (_selectedMatch == value)
                    return;
                _selectedMatch = value;
                if (MatchSelectionDidChange != null)
                {
                    MatchSelectionDidChange(SelectedMatch);
                }
                OnPropertyChanged("SelectedMatch");
            }
        }

        public Visibility StatusVisibility
        {
            get { return _statusVisibility; }
            set
            {
                if (_statusVisibility == value)
                    return;
                _statusVisibility = value;
                OnPropertyChanged("StatusVisibility");
            }
        }

        public Visibility MatchVisibility
        {
            get { return _matchVisibility; }
            set
            {
                if (_matchVisibility == value)
                    return;
                _matchVisibility = value;
                OnPropertyChanged("MatchVisibility");
            }
        }
        #endregion

        /// <summary>
        /// Uses Hidden for the status, which keeps its layout space while the match list is shown.
        /// </summary>
        public void SwitchToMatchList()
        {
            StatusVisibility = Visibility.Hidden;
            MatchVisibility = Visibility.Visible;
        }
    }
}
