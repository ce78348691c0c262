/*
 * Declares a COM-visible query shape that pairs a media object id with a file change date; both
 * properties are read-write.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts.Com
{
    /// <summary>
    /// A metadata query.
    /// </summary>
    [Guid("576FFF14-D4F5-4C95-ABFA-877DC39EA54C")]
    [ComVisible(true)]
    public interface IMetadataQuery
    {
        IMediaObjectId ObjectId { get; set; }
        DateTime FileChangeDate { get; set; }
    }
}
