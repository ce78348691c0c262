using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using MITETOR.MetaDataWPF.ViewModel;

namespace MITETOR.MetaDataWPF.View.Controls
{
    /// <summary>
    /// Utility control to display the information under the album art.
    /// </summary>
    public partial class MatchAndStatusView
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MatchAndStatusView">MatchAndStatusView</see>.
        /// </summary>
        public MatchAndStatusView()
        {
            // Loads the markup; the status area itself has no code-behind logic.
            InitializeComponent();
        }

        #endregion
    }
}
