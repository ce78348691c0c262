/*
 * Holds numeric upload progress at one moment: which item of how many is being sent, its title,
 * the percentage sent, the target community name, the time left and the transfer rate.
 */
using System.Runtime.InteropServices;
using MITETOR.WebCommunity.Export.Interop.Interfaces;

namespace MITETOR.WebCommunity.Export.Interop.CoClasses
{
    [ComVisible(true)]
    [Guid("B5328302-2AC6-4e17-92C6-AE7EE9C8A864")]
    [ClassInterface(ClassInterfaceType.None)]
    public class UploadProgressRawData : IUploadProgressRawData
    {
        public UploadProgressRawData() {
        }

        /// <summary>
        /// Argument order differs from property order, with timeLeft coming before totalItemCount
        /// and transferRate last. Callers must match positions. The currentTile argument is stored
        /// in CurrentTitle.
        /// </summary>
        public UploadProgressRawData(int currentItemNo, string currentTile, int percentageSent, string communityName,
                                     long timeLeft, int totalItemCount, double transferRate) {
            CurrentItemNo = currentItemNo;
            CurrentTitle = currentTile;
            PercentageSent = percentageSent;
            CommunityName = communityName;
            TimeLeft = timeLeft;
            TotalItemCount = totalItemCount;
            TransferRate = transferRate;
        }

        #region IUploadProgressRawData Members

        public int CurrentItemNo { get; set; }

        public string CurrentTitle { get; set; }

        /// <summary>
        /// No range is enforced, so values outside 0 to 100 are stored as given.
        /// </summary>
        public int PercentageSent { get; set; }

        public string CommunityName { get; set; }

        /// <summary>
        /// This class does not fix the unit; it stores whatever the producer supplies.
        /// </summary>
        public long TimeLeft { get; set; }

        public int TotalItemCount { get; set; }

        public double TransferRate { get; set; }

        #endregion

    }
}
