using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalMetadataProvider
{
    /// <summary>
    /// Internal implementation of IMovedFileInfo holding the old and the new path
    /// of a moved file together with its owner id.
    /// </summary>
    class MovedFileInfo : IMovedFileInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MovedFileInfo"/> class
        /// </summary>
        /// <param name="oldPath">The old path.</param>
        /// <param name="newPath">The new path.</param>
        /// <param name="ownerId">The owner id.</param>
        public MovedFileInfo(IMediaPath oldPath, IMediaPath newPath, object ownerId)
        {
            // None of the three arguments is checked, so a null path or owner id is kept and only
            // shows up when a consumer reads it.
            OldPath = oldPath;
            NewPath = newPath;
            // The owner id is typed as object, so it is held as the caller passed it and nothing
            // here interprets it.
            OwnerId = ownerId;
        }

        /// <summary>
        /// Gets the old path.
        /// </summary>
        /// <value>The old path.</value>
        public IMediaPath OldPath
        {
            // Each path has a private setter, so after construction the record of a move cannot be
            // changed through this class.
            get; private set;
        }

        /// <summary>
        /// Gets the new path.
        /// </summary>
        /// <value>The new path.</value>
        public IMediaPath NewPath
        {
            get; private set;
        }

        /// <summary>
        /// Gets the owner id.
        /// </summary>
        /// <value>The owner id.</value>
        public object OwnerId
        {
            get; private set;
        }
    }
}
