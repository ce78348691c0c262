using System.ComponentModel;
using System.Windows.Input;
using EvdaZa;
using Elnolin.Plugins.FaceRecognition.Helpers;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// The view model of naming a face the scanner missed (AddMissingFaceControl): the photo, the
    /// place drawn on it and the name typed; AddMissingFaceCommand stores the face for the person
    /// of that name. CurrentVisibleBottom is the lowest point of the photo still shown.
    /// </summary>
    public class FaceRecognitionNameFaceViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public long PhotoKey { get; set; }

        /// <summary>
        /// The place drawn on the photo ("x,y,w,h").
        /// </summary>
        public string FaceLocation { get; set; }

        public string FaceName { get; set; }

        public double CurrentVisibleBottom { get; set; }

        public ICommand AddMissingFaceCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = e => this.PhotoKey > 0 && !string.IsNullOrEmpty(this.FaceLocation) && !string.IsNullOrWhiteSpace(this.FaceName),
                    ExecuteCallback = e =>
                    {
                        FaceOperations.AddManualFace(this.PhotoKey, this.FaceLocation, this.FaceName.Trim());
                        var handler = this.PropertyChanged;
                        if (handler != null)
                        {
                            handler(this, new PropertyChangedEventArgs("FaceName"));
                        }
                    }
                };
            }
        }
    }
}
