namespace CommonContracts
{
    /// <summary>
    /// Async operation progress.
    /// </summary>
    public interface IProgressedOperation
    {
        /// <summary>
        /// Operation result.
        /// </summary>
        ProgressedOperationResult State { get;}

        /// <summary>
        /// Operation progress in percentage.
        /// </summary>
        double Progress { get; }

        /// <summary>
        /// Start operation.
        /// </summary>
        void Start();

        /// <summary>
        /// Abort operation.
        /// </summary>
        void Abort();
    }

    /// <summary>
    /// Progressed operation result.
    /// </summary>
    public enum ProgressedOperationResult
    {
        /// <summary>
        /// Undefined.
        /// </summary>
        Undefined,

        /// <summary>
        /// Operation was aborted.
        /// </summary>
        Aborted,

        /// <summary>
        /// Operation was failed.
        /// </summary>
        Failed,

        /// <summary>
        /// Operation was finished successfully.
        /// </summary>
        Finished
    }
}
