/*
 * Loads, stores and deletes authentication key/value data by id, and lists the ids it holds;
 * deleting also returns a dictionary.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Collections.Generic;

    public interface IWebAuthenticationPersistence
    {
        IList<string> Keys { get; }

        IDictionary<string, string> LoadAuthenticationData(string id);

        void StoreAuthenticationData(string id, IDictionary<string, string> data);

        IDictionary<string, string> DeleteAuthenticationData(string id);
    }
}
