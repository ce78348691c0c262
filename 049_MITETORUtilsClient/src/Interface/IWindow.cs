/*
 * Abstracts a window: showing it modally or not, hiding, closing, activating, its open state, data
 * context, cursor and owner window.
 */
using System.Windows;
using System.Windows.Input;

namespace MITETOR.Utils.Client.Interface
{
    public interface IWindow
    {
        
        bool IsOpen { get; }
        object DataContext { get; set; }

        #region Visibility

        bool? ShowDialog();
        void Show();
        void Close();
        void Hide();
        #endregion

        bool Activate();   
        Cursor Cursor { get; set; } 
        IWindow Owner { get; set;}
    }
}
