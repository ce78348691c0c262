using System;
using System.Windows;

namespace MITETOR.Utils.Client.Interface
{
    /// <summary>
    /// Builds and controls one view and reports when it closes.
    /// </summary>
    public interface IViewDirector
    {
        // ViewDirector внутренний закрыл вьюху, нужно сообщить об этом наружу.
        Action ViewDidClose { get; set; }

        /// <summary>
        /// Shows the view either modally or not, under the given owner window.
        /// </summary>
        void ComposeView(bool showModal, Window owner);
        void CloseView();
        void HideView();
        bool ActivateView();
    }
}
