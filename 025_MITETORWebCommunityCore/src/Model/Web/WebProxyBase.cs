/*
 * Holds the list of known communities and which one is current. CurrentCommunity stays null until
 * SetAsCurrentCommunity selects a community by Id.
 */
namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MITETOR.WebCommunity.Core.Interfaces;


    public class WebProxyBase : IWebProxy
    {
        public WebProxyBase(IList<ICommunity> communities)
        {
            this.Communities = communities;
        }

        public ICommunity CurrentCommunity { get; private set; }

        private IList<ICommunity> communities;
        public virtual IList<ICommunity> Communities
        {
            get
            {
                return this.communities;
            }
            protected set
            {
                this.communities = value;
            }
        }

        public void SetAsCurrentCommunity(string id)
        {
            // Ids are compared with ==, so matching is exact and case-sensitive. With duplicate
            // ids the first in list order wins. With no match, the exception leaves
            // CurrentCommunity unchanged.
            IList<ICommunity> communities = this.Communities.Where(item => item.Id == id).ToArray();
            if (communities.Count > 0)
            {
                this.CurrentCommunity = communities[0];
            }
            else
            {
                throw new ArgumentException("There is no known community with given Id.");
            }
        }
    }
}
