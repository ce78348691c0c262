using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalMetadataProvider
{
    /// <summary>
    /// Task that notifies the provider that the license has changed.
    /// </summary>
    public class LicenseHasChangedTask : Task
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="priority">with which priority should this call been processed</param>
        /// <param name="metadataProvider">the provider to notify</param>
        public LicenseHasChangedTask(TaskPriority priority, IGlobalMetadataProvider metadataProvider)
            : base(priority)
        {
            // The provider is checked once, here, so ProcessChunk can call it without a null test.
            if (metadataProvider == null)
            {
                throw new System.ArgumentNullException("metadataProvider");
            }
            this.MetadataProvider = metadataProvider;
        }

        /// <summary>
        /// This property is private, and the constructor is the only code shown that sets it.
        /// </summary>
        private IGlobalMetadataProvider MetadataProvider
        {
            get; set;
        }

        /// <summary>
        /// Processes a chunk of work in the task
        /// </summary>
        /// <returns>true if the work has been finished, otherwise false</returns>
        protected override bool ProcessChunk()
        {
            // The provider's answer becomes the chunk result directly. A false result tells the
            // task that the work is not finished yet.
            return this.MetadataProvider.LicenseHasChanged();
        }

        /// <summary>
        /// Returns the string for this message
        /// </summary>
        /// <returns>the string</returns>
        public override string ToString()
        {
            // A fixed name is returned so that every instance reads the same in queue listings,
            // whatever its priority or provider.
            return "LicenseHasChangedTask";
        }
    }
}
