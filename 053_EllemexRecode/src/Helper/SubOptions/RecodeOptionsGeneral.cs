/*
 * Holds the general recode options. SelectedMediaPlayer and SendEmailTo are dependency properties
 * that WPF bindings can observe; the rest are plain properties that raise no change events.
 * Setting the selected player's display name also looks up its autoplay entry and copies that
 * entry's key into EasyPlayBackDefaultPlayer. The constructor sets the defaults.
 */
using System;
using System.ComponentModel;
using d = System.Diagnostics;
using System.Windows;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.SubOptions {
    public class RecodeOptionsGeneral : DependencyObject, INotifyPropertyChanged {

        public bool AddTargetFolderToList { get; set; }
        public Int64 DurationPreviewFilmClip { get; set; }
        public String EasyPlayBackDefaultPlayer { get; set; }

        public AudioPreview AudioPreviewInFilmClip { get; set; }

        public String SelectedMediaPlayer {
            get {
                return (String)GetValue( SelectedMediaPlayerProperty );
            }
            set {
                // The name is looked up with a resource string passed as a second argument. With
                // no match, EasyPlayBackDefaultPlayer keeps its old key, but the new name is still
                // stored. WPF bindings write through SetValue directly and skip this setter, so
                // only code assignments update the key.
                AutoPlayInfo autoplayInfo = AutoPlayInfos.FindAutoPlayInfoByName( value, Resources.StringLoader.LoadString("idsDefaultPlayer") );
                if ( autoplayInfo != null ) {
                    EasyPlayBackDefaultPlayer = autoplayInfo.KeyName;
                }
                SetValue( SelectedMediaPlayerProperty, value );
            }
        }

        public static readonly DependencyProperty SelectedMediaPlayerProperty = DependencyProperty.Register( "SelectedMediaPlayer", typeof( String ), typeof( RecodeOptionsGeneral ) );

        public Boolean ShowBalloonTipInSystemTray { get; set; }

        public Boolean SendEmailTo {
            get {
                return (Boolean)GetValue( SendEmailToProperty );
            }
            set {
                SetValue( SendEmailToProperty, value );
            }
        }

        public static readonly DependencyProperty SendEmailToProperty = DependencyProperty.Register( "SendEmailTo", typeof( Boolean ), typeof( RecodeOptionsGeneral ) );

        public Boolean EnableTooltips { get; set; }

        public Boolean TooltipsCanBeDisabled {
            get {
                return true;
            }
        }

        public Boolean PreventSleepMode { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged( String info ) {
            // Copying the delegate to a local keeps a concurrent unsubscribe between the null
            // check and the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null ) {
                handler( this, new PropertyChangedEventArgs( info ) );
            }
        }

        private void OnRememberSettingsChanged( object sender, EventArgs e ) {
            // Re-raises a change from any sender as a RememberSettings notification on this
            // object.
            OnPropertyChanged( "RememberSettings" );
        }

        public RecodeOptionsGeneral()
            : base() {
            // default
            this.SendEmailTo = false;
            this.EnableTooltips = true;
            this.ShowBalloonTipInSystemTray = true;
            this.PreventSleepMode = true;
            this.AddTargetFolderToList = true;
            this.EasyPlayBackDefaultPlayer = "KwikMedia11DVDMovieOnArrival";
        }
    }
}
