/*
 * Declares the taskbar view exported under the "DiscCopy.Default" key. NonShared creation gives
 * each import its own instance, and the constructor only loads the content defined in the XAML.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk;

namespace Elnolin.Plugins.DiscCopy.Views
{
    /// <summary>
    /// Interaction logic for DiscCopyTaskbar.xaml
    /// </summary>
    [ExportTaskbar("DiscCopy.Default")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DiscCopyTaskbar : UserControl
    {
        #region Constructor

        public DiscCopyTaskbar()
        {
            InitializeComponent();
        }

        #endregion

    }
}
