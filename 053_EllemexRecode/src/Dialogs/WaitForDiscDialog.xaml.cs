/*
 * A tool window that uses itself as its data context, so bindings in its markup resolve against
 * its own Recorder, RequiredDisc and CompilationSize dependency properties. Setting Recorder also
 * rewrites the window title from a localized format string.
 */
using System.Windows;
using System.Windows.Controls;

using Ellemex.Framework.UXLibrary.Controls;


namespace Ellemex.Recode.Dialogs
{
    #region WaitForDiscDialog

    public partial class WaitForDiscDialog : ToolWindow
    {
        public
        WaitForDiscDialog()
        {
            this.InitializeComponent();

            DataContext = this;
        }

        #region Recorder

        /// <summary>
        /// WPF calls this change callback only when Recorder gets a value different from its
        /// current one. Because no default is registered, the default is null and the title is
        /// untouched until Recorder is first set to a non-null string.
        /// </summary>
        public static readonly DependencyProperty RecorderProperty =
            DependencyProperty.Register("Recorder", typeof(string), typeof(WaitForDiscDialog),
            new UIPropertyMetadata(delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                WaitForDiscDialog wnd = (WaitForDiscDialog)d;
                // The new recorder value is the only argument to the localized title format
                // string.
                wnd.Title = string.Format(Ellemex.Recode.Resources.StringLoader.LoadString("idsWaitForDiscDialogTitle"), e.NewValue);
            }));

        public
        string Recorder
        {
            get
            {
                return (string)GetValue(RecorderProperty);
            }
            set
            {
                SetValue(RecorderProperty, value);
            }
        }

        #endregion

        #region RequiredDisc

        /// <summary>
        /// No metadata is registered, so RequiredDisc defaults to null and has no change callback.
        /// </summary>
        public static readonly DependencyProperty RequiredDiscProperty =
            DependencyProperty.Register("RequiredDisc", typeof(string), typeof(WaitForDiscDialog));

        public
        string RequiredDisc
        {
            get
            {
                return (string)GetValue(RequiredDiscProperty);
            }
            set
            {
                SetValue(RequiredDiscProperty, value);
            }
        }

        #endregion

        #region CompilationSize

        /// <summary>
        /// The default must be the long literal 0L, because WPF rejects a default whose type does
        /// not match the registered long type, and a plain 0 is an int.
        /// </summary>
        public static readonly DependencyProperty CompilationSizeProperty =
            DependencyProperty.Register("CompilationSize", typeof(long), typeof(WaitForDiscDialog),
            new UIPropertyMetadata(0L));

        public long CompilationSize
        {
            get
            {
                return (long)GetValue(CompilationSizeProperty);
            }
            set
            {
                SetValue(CompilationSizeProperty, value);
            }
        }

        #endregion
    }
    #endregion
}
