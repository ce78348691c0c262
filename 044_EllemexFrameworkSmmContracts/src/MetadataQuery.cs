using System;
using Ellemex.Framework.SmmContracts.Com;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Pairs an object id with the file change date for batch lookups.
    /// </summary>
    public class MetadataQuery
    {
        /// <summary>
        /// Com conctructor
        /// </summary>
        public MetadataQuery() { }

        /// <summary>
        /// Constructor to generate a .Net Metadata query.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <param name="comQuery"></param>
        public MetadataQuery(IMetadataQuery comQuery)
        {
            if (comQuery == null) throw new ArgumentNullException("comQuery");
            // When the COM object is not a MediaObjectId, the 'as' cast leaves ObjectId null
            // instead of throwing.
            this.ObjectId = comQuery.ObjectId as MediaObjectId;
            this.FileChangeDate = comQuery.FileChangeDate;
        }

        public MediaObjectId ObjectId { get; set; }
        public DateTime FileChangeDate { get; set; }
    }
}
