using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using MITETOR.MetaDataWPF.ViewModel;

namespace MITETOR.MetaDataWPF.View.Controls
{
    /// <summary>
    /// Interaction logic for DiscInfoView.xaml
    /// </summary>
    public partial class DiscInfoView
    {
        #region Constructors
        public DiscInfoView()
        {
            // Loads the markup, which holds the disc fields.
            InitializeComponent();
        }
        #endregion
    }
}
