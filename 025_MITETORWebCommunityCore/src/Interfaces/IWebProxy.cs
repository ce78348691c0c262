/*
 * Lists the available communities and tracks the current one, which is selected by id.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Collections.Generic;

    public interface IWebProxy
    {
        IList<ICommunity> Communities { get; }

        ICommunity CurrentCommunity { get; }

        void SetAsCurrentCommunity(string id);
    }
}
