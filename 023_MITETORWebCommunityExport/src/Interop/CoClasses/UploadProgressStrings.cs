/*
 * Holds ready-made display strings for upload progress, alongside the numeric values in the raw
 * data object.
 */
using System.Runtime.InteropServices;
using MITETOR.WebCommunity.Export.Interop.Interfaces;

namespace MITETOR.WebCommunity.Export.Interop.CoClasses
{
    [ComVisible(true)]
    [Guid("4599F7A1-16FD-47de-837E-04F5A413E7B4")]
    [ClassInterface(ClassInterfaceType.None)]
    public class UploadProgressStrings : IUploadProgressStrings
    {
        public UploadProgressStrings() {
            
        }

        /// <summary>
        /// All six parameters are strings and are stored without checks. Swapping two arguments
        /// still compiles, so the positional order must be kept exactly.
        /// </summary>
        public UploadProgressStrings(string uploadingTo, string titleLabel, string itemXofNisUploading, string fileSize, string speed, string remainingTime) {
            UploadingTo = uploadingTo;
            TitleLabel = titleLabel;
            ItemXofNisUploading = itemXofNisUploading;
            FileSize = fileSize;
            Speed = speed;
            RemainingTime = remainingTime;
        }

        public string UploadingTo { get; set; }

        public string TitleLabel { get; set; }

        /// <summary>
        /// The text for which item of how many is uploading is stored already formatted; this class
        /// does not build it from counts.
        /// </summary>
        public string ItemXofNisUploading { get; set; }

        public string FileSize { get; set; }

        public string Speed { get; set; }

        public string RemainingTime { get; set; }
    }
}
