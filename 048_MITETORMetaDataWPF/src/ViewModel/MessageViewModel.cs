/*
 * Backs a simple message dialog with a title and text that shows either one OK button or a Yes and
 * No pair, chosen at construction. Each button's command closes the window passed as its command
 * parameter. Yes also raises YesButtonPressed first, so the caller hears the answer before the
 * window closes. The commands are created on first read and reused, and a progress bar starts
 * hidden and can be shown through its visibility property.
 */
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using System;
using System.Windows;
using System.Windows.Input;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class MessageViewModel : Utils.Client.Abstract.ViewModelBase, Interfaces.IMessageViewModel
    {
        #region PROPERTIES
        /// <summary>
        /// Created by their getters on first read and kept for the life of the view model.
        /// </summary>
        ICommand _okCommand;
        ICommand _yesCommand;
        ICommand _noCommand;

        private Visibility _noButtonVisibility;
        private Visibility _yesButtonVisibility;
        private Visibility _okButtonVisibility;
        private Visibility _progressBarVisibility;
        #endregion

        /// <summary>
        /// With useYesNoButtons true, OK is hidden and Yes and No are shown; with false it is the
        /// other way round.
        /// </summary>
        public MessageViewModel(bool useYesNoButtons, string message, string title)
        {
            Message = message;
            Title = title;
            ProgressBarVisibility = Visibility.Hidden;

            if (useYesNoButtons)
            {
                OkButtonVisibility = Visibility.Hidden;
                YesButtonVisibility = Visibility.Visible;
                NoButtonVisibility = Visibility.Visible;
            }
            else
            {
                OkButtonVisibility = Visibility.Visible;
                YesButtonVisibility = Visibility.Hidden;
                NoButtonVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The only outcome reported to callers. No and OK just close the window, so without this
        /// event the answer was not yes.
        /// </summary>
        public event Action YesButtonPressed;

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Set in the constructor and not announced through property change.
        /// </summary>
        public string Message { get; private set; }
        public string Title { get; private set; }

        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                if (_progressBarVisibility == value)
                    return;
                _progressBarVisibility = value;
                OnPropertyChanged("ProgressBarVisibility");
            }
        }

        public Visibility NoButtonVisibility
        {
            get { return _noButtonVisibility; }
            set
            {
                if (_noButtonVisibility == value)
                    return;
                _noButtonVisibility = value;
                OnPropertyChanged("NoButtonVisibility");
            }
        }

        public Visibility YesButtonVisibility
        {
            get { return _yesButtonVisibility; }
            set
            {
                if (_yesButtonVisibility == value)
                    return;
                _yesButtonVisibility = value;
                OnPropertyChanged("YesButtonVisibility");
            }
        }

        public Visibility OkButtonVisibility
        {
            get { return _okButtonVisibility; }
            set
            {
                if (_okButtonVisibility == value)
                    return;
                _okButtonVisibility = value;
                OnPropertyChanged("OkButtonVisibility");
            }
        }
        #endregion

        #region COMMANDS
        /// <summary>
        /// Expects the command parameter to be the dialog window as an IWindow, and closes it.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new RelayCommand(param =>
                        {
                            (param as IWindow).Close();

                        }
                        );
                }
                return _okCommand;
            }
        }

        public ICommand YesCommand
        {
            get
            {
                if (_yesCommand == null)
                {
                    // Raises YesButtonPressed before closing, so its handler runs while the window
                    // is still open.
                    _yesCommand = new RelayCommand(param =>
                        {
                            if (YesButtonPressed != null)
                            {
                                YesButtonPressed();
                            }
                            (param as IWindow).Close();

                        }
                        );
                }
                return _yesCommand;
            }
        }

        public ICommand NoCommand
        {
            get
            {
                if (_noCommand == null)
                {
                    // Works like OK: it closes the window and reports nothing.
                    _noCommand = new RelayCommand(param =>
                        {
                            (param as IWindow).Close();

                        }
                        );
                }
                return _noCommand;
            }
        }
        #endregion
    }
}
