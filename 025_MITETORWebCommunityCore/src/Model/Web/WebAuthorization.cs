/*
 * Wraps the plugin's authorization flow for one community. StartAuthentication returns the URL the
 * user must open, CommitAuthentication completes the flow, and CloseAuthentication resets it. Each
 * member first sets this community as provider on the calling thread's pooled plugin instance,
 * because that instance is reused across communities. Plugin ExternalExceptions become
 * ApplicationExceptions, except in IsAuthenticated, which reports false instead.
 */
namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using MITETOR.WebCommunity.Core.Extensions;
    using MITETOR.WebCommunity.Core.Interfaces;
    using MITETOR.WebCommunity.Core.Model.Data;

    public class WebAuthorization : IWebAuthentication
    {
        private string CommunityId { get; set; }
        private IWebInstancePool WebInstancePool { get; set; }

        public WebAuthorization(string communityId, IWebInstancePool webInstancePool, AuthType authType)
        {
            this.WebInstancePool = webInstancePool;
            this.CommunityId = communityId;
            this.AuthenticationType = authType;
            // AuthenticatedAs stays empty, since nothing in this class assigns it later.
            this.AuthenticatedAs = string.Empty;
        }

        public AuthType AuthenticationType { get; protected set; }

        public bool IsAuthenticated
        {
            get
            {
                try
                {
                    this.WebInstancePool.MITETORWeb.SetProviderSafely(this.CommunityId);

                    // Authenticated means the plugin no longer requires authorization for this
                    // community.
                    return !this.WebInstancePool.MITETORWebAuthorization.IsAuthorizationRequired();
                }
                catch (ExternalException)
                {
                    return false;
                }
            }
        }

        public string AuthenticatedAs { get; private set; }
        
        /// <summary>
        /// The input data is never read, and the result holds a single "url" entry.
        /// </summary>
        public IDictionary<string, string> StartAuthentication(IDictionary<string, string> data)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            
            try
            {
                this.WebInstancePool.MITETORWeb.SetProviderSafely(this.CommunityId);
                result["url"] = this.WebInstancePool.MITETORWebAuthorization.GetAuthorizationUrl();
            }
            catch (ExternalException externalException)
            {
                throw new ApplicationException("Authorization Url retrieval failed.", externalException);
            }

            return result;
        }

        public void CommitAuthentication(string url = null)
        {
            try
            {
                this.WebInstancePool.MITETORWeb.SetProviderSafely(this.CommunityId);
                // For Authorization2 with a non-empty response URL, the URL is handed to the
                // plugin before finishing. For other types, or a null or empty url, only
                // FinishAuthorization runs.
                if (string.IsNullOrEmpty(url) == false && AuthenticationType == AuthType.Authorization2)
                {
                    this.WebInstancePool.MITETORWebAuthorization2.ProcessAuthResponseUrl(url);
                }
                this.WebInstancePool.MITETORWebAuthorization.FinishAuthorization();
            }
            catch (ExternalException externalException)
            {
                throw new ApplicationException("Authorization failed", externalException);
            }
        }

        public void CloseAuthentication()
        {
            try
            {
                this.WebInstancePool.MITETORWeb.SetProviderSafely(this.CommunityId);

                // A false result from ResetAuthorization becomes an ApplicationException, which
                // the ExternalException catch below does not rewrap.
                if (!this.WebInstancePool.MITETORWebAuthorization.ResetAuthorization())
                {
                    throw new ApplicationException("De-authorization failed.");
                }
            }
            catch (ExternalException externalException)
            {
                throw new ApplicationException("De-authorization failed.", externalException);
            }
        }
    }
}
