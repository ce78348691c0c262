/*
 * Pairs raw upload progress numbers with their display strings, so one object can be passed to the
 * UploadProgressCallback event.
 */
using System.Runtime.InteropServices;
using MITETOR.WebCommunity.Export.Interop.Interfaces;

namespace MITETOR.WebCommunity.Export.Interop.CoClasses
{
    [ComVisible(true)]
	[Guid("41F72A82-5130-432c-86AC-5949380FB95D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class UploadProgressInfo : IUploadProgressInfo
    {
        /// <summary>
        /// The parameterless constructor leaves both RawData and Strings null until they are
        /// assigned.
        /// </summary>
        public UploadProgressInfo() {
        }

        public UploadProgressInfo(IUploadProgressRawData rawData, IUploadProgressStrings strings) {
            RawData = rawData;
            Strings = strings;
        }

        #region IUploadProgressInfo Members

        public IUploadProgressRawData RawData { get; set; }

        public IUploadProgressStrings Strings { get; set; }

        #endregion

    }
}
