/*
 * Tracks a transfer's progress. Start or Reset sets the total, ReportTransferedBytes feeds in byte
 * counts, and rate, percentage, time left and bytes done are read back.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    public interface ITransferCalculator
    {
        long TotalBytes { get; }

        double TransferRate { get; }

        int PercentageTransfered { get; }

        long TimeLeft { get; }

        long TransferedBytes { get; }

        long ReportTransferedBytes(long bytesTransfered);

        void Reset();

        void Reset(long totalBytes);

        void Pause();

        void Resume();

        void Start(long totalBytes);
    }
}
