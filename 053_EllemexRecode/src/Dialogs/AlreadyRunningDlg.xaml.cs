/*
 * Tool window dialog whose code only loads the content declared in its markup.
 */
using System.Windows;
using Ellemex.Framework.UXLibrary.Controls;

namespace Ellemex.Recode.Dialogs
{
    public partial class AlreadyRunningDlg : ToolWindow
    {
        public AlreadyRunningDlg()
        {
            InitializeComponent();
        }
    }
}
