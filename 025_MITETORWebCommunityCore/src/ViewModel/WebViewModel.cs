/*
 * View model pairing a title and an address with a Windows Forms WebBrowser. The address can be
 * set before the browser exists; it is stored and applied to Url once WebBrowser is assigned.
 * Later address changes navigate the browser directly.
 */
using System;
using MITETOR.WebCommunity.Core.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using System.Windows.Forms;


namespace MITETOR.WebCommunity.Core.ViewModel
{
    /// <summary>
    /// Webview model (in a tab)
    /// </summary>
    public class WebViewModel : ViewModelBase, IWebViewModel
    {
        #region Fields
        private WebBrowser _webBrowser;
        private Uri _webAddress;
        private bool PreventBlankTarget { get; set; }
        private string mTitle;
        #endregion

        #region Construction
        /// <summary>
        /// WebBrowser is still null here, so setting WebAddress only stores the address.
        /// </summary>
        public WebViewModel(string title, Uri webAddress, bool preventBlankTarget = false)
        {
            WebAddress = webAddress;
            Title = title;
            PreventBlankTarget = preventBlankTarget;
        }
        #endregion

        #region IWebViewModel Members

        public WebBrowser WebBrowser
        {
            get
            {
                return _webBrowser;
            }
            set
            {
                _webBrowser = value;
                // Assigning the browser navigates it at once to the stored address.
                _webBrowser.Url = _webAddress;
            }
        }

        /// <summary>
        /// Title of the page
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            protected set{ mTitle = value;}
        }

        public Uri WebAddress
        {
            get
            {
                // Once a document is loaded, its own Url is returned instead of the stored one, so
                // links followed inside the page are reflected.
                if (WebBrowser != null && WebBrowser.Document != null) return WebBrowser.Document.Url;
                else return _webAddress;
            }
            set
            {
                _webAddress = value;
                if (WebBrowser != null)
                {
                    WebBrowser.Url = value;
                }

            }
        }
        #endregion
    }
}
