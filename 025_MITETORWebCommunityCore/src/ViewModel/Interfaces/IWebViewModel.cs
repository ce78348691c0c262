/*
 * View model for a browser view: WebView gives it its WebBrowser on load, and the model exposes a
 * title and a settable web address.
 */
namespace MITETOR.WebCommunity.Core.ViewModel.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using MITETOR.Utils.Client.Interface;

    public interface IWebViewModel : IViewModel, INotifyPropertyChanged, IDisposable
    {
        WebBrowser WebBrowser { get; set; }

        string Title { get; }

        Uri WebAddress { get; set; }
    }
}
