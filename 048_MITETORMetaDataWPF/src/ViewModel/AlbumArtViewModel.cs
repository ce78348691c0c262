/*
 * Provides the revocable album art field. Value goes through the base class, which reads and
 * writes the owner's property by reflection. ChangeCommand lets the user pick an image file, loads
 * it as a BitmapFrame and shows the revoke button. AddVisibility is always the opposite of
 * RevokeVisibility, so the view shows either the add control or the revoke control.
 */
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Tools;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class AlbumArtViewModel : BaseRevocablePropertyViewModel, IAlbumArtViewModel
    {
        #region Members

        private ICommand _changeCommand;

        #endregion

        #region Constructors

        public AlbumArtViewModel(String propertyName, BitmapFrame initialValue, Object propertyOwner) : base(propertyName, initialValue, propertyOwner)
        {
        }

        #endregion

        #region BaseRevocablePropertyViewModel

        /// <summary>
        /// Both sides are Object, so == compares references; the same file loaded again is a new
        /// frame and counts as changed.
        /// </summary>
        protected override Boolean IsValueEqualToInitialValue()
        {
            return Value == InitialValue;
        }

        /// <summary>
        /// AddVisibility is derived from RevokeVisibility, so it must be notified along with it.
        /// </summary>
        protected override void UpdateViewAfterRevokeVisibilityChanged()
        {
            OnPropertyChanged("Value");
            OnPropertyChanged("RevokeVisibility");
            OnPropertyChanged("AddVisibility");
        }

        #endregion

        #region IAlbumArtViewModel

        public Visibility AddVisibility
        {
            get
            {
                return (RevokeVisibility == Visibility.Hidden) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Raises the Value notification after writing, which the base setter does not do.
        /// </summary>
        public override Object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
                OnPropertyChanged("Value");
            }
        }

        public ICommand ChangeCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                if (_changeCommand == null)
                {
                    _changeCommand = new RelayCommand((param) =>
                    {
                        // When the field is not editable, the command does nothing and no dialog
                        // opens.
                        if (!IsEditable)
                            return;

                        System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                        dialog.Filter = "Image Files|*.jpg;*.png;*.bmp;*.gif";

                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            String path = dialog.FileName;

                            // The file is checked again because it may have vanished after the
                            // dialog closed. If the file cannot be decoded, the current value
                            // is kept.
                            if (System.IO.File.Exists(path))
                            {
                                BitmapFrame frame;
                                try
                                {
                                    // OnLoad decodes the whole image during creation, so decoding
                                    // errors surface inside this try.
                                    frame = BitmapFrame.Create(new Uri(path), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                                }
                                catch (Exception)
                                {
                                    return;
                                }
                                Value = frame;
                                // Showing the revoke button lets the user go back to InitialValue.
                                RevokeVisibility = Visibility.Visible;
                            }
                        }
                    });
                }

                return _changeCommand;
            }
        }
        #endregion
    }
}
