/*
 * View model holding one message for a loading view; setting Message raises a change notification
 * so bound views refresh.
 */
using MITETOR.Utils.Client.Abstract;
using MITETOR.WebCommunity.Core.ViewModel.Interfaces;

namespace MITETOR.WebCommunity.Core.ViewModel
{
    public class LoadingViewModel : ViewModelBase, ILoadingViewModel
    {
        private string mMessage;

        public string Message
        {
            get { return mMessage; }
            set{ mMessage = value; OnPropertyChanged(() => Message);}
        }
    }
}
