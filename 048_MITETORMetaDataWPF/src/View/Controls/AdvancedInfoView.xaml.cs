using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using MITETOR.MetaDataWPF.ViewModel;

namespace MITETOR.MetaDataWPF.View.Controls
{
    /// <summary>
    /// Interaction logic for AdvancedInfoView.xaml
    /// </summary>
    public partial class AdvancedInfoView
    {
        #region Constructors
        public AdvancedInfoView()
        {
            // Builds the properties stack declared in the markup; this class adds no
            // code-behind logic of its own.
            InitializeComponent();
        }
        #endregion

        #region Private Methods
        #endregion
    }
}
