/*
 * Backs a yes/no prompt shown when no match was found. Each of its two commands is created on
 * first read, cached, and raises its event only if a handler is subscribed; it keeps no other
 * state.
 */
using System;
using System.Windows.Input;
using MITETOR.StringResources;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Tools;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class NoMatchViewModel : ViewModelBase, INoMatchViewModel
    {
        #region Fields

        private ICommand _yesCommand;
        private ICommand _noCommand;

        #endregion

        #region Constructors

        public NoMatchViewModel()
        {
        }

        #endregion

        #region YesNo Button Handling

        public event Action YesButtonPressed;
        public event Action NoButtonPressed;

        #endregion

        #region Bindable Properties

        public ICommand YesCommand
        {
            get
            {
                if (_yesCommand == null)
                {
                    // Pressing with no subscriber does nothing.
                    _yesCommand = new RelayCommand(param => { if (YesButtonPressed != null) { YesButtonPressed(); } });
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
                    _noCommand = new RelayCommand(param => { if (NoButtonPressed != null) { NoButtonPressed(); } });
                }

                return _noCommand;
            }
        }

        #endregion
    }
}
