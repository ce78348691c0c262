/*
 * Four Upload overloads send a file to a community. They differ in whether the caller supplies an
 * ITransferStream and whether a map of UploadProperty values such as title or category is given.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Collections.Generic;
    using MITETOR.WebCommunity.Core.Model.Data;

    public interface IWebUploadManager
    {
        void Upload(ICommunity community, ITransferStream stream, string filename);

        void Upload(ICommunity community, string filename);
    
        void Upload(ICommunity community, ITransferStream stream, string filename, IDictionary<UploadProperty, string> properties);

        void Upload(ICommunity community, string filename, IDictionary<UploadProperty, string> properties);
    }
}
