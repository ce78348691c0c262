namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// A compressable item has a property Quality, that allows you to set the quality of the original media in %
    /// Due to the underlying pipeline it is achieved that a lower quality results in smaller output size if
    /// the media is recoded
    /// </summary>
    public interface ICompressableItem : IItem
    {
        /// <summary>
        /// A compressable item has a property Quality, that allows you to set the quality of the original media in %
        /// Due to the underlying pipeline it is achieved that a lower quality results in smaller output size if
        /// the media is recoded
        /// </summary>
        double Quality { get; set; }

        /// <summary>
        /// CanSetQuality
        /// </summary>
        bool CanSetQuality { get; }

        /// <summary>
        /// IsCompressable
        /// </summary>
        bool IsCompressable { get; }

        /// <summary>
        /// MinQuality
        /// </summary>
        double MinQuality { get; }

        /// <summary>
        /// MaxQuality
        /// </summary>
        double MaxQuality { get; }

        /// <summary>
        /// CompressedSize
        /// </summary>
        long CompressedSize { get; }

        /// <summary>
        /// CompressionRatio
        /// </summary>
        double CompressionRatio { get; }
    }
}
