/*
 * Logs a user into one community with a username and password, and retries with remembered
 * credentials when the session is gone. IsAuthenticated first checks the plugin. If needed it
 * retries with the in-memory credentials, and then with those loaded from LoginPersistence when
 * that is set. StartAuthentication performs the login and, on success, updates both the cache and
 * the persisted record. CloseAuthentication logs out and clears both. Every plugin call first sets
 * this community as provider on the calling thread's pooled instance.
 */
namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using MITETOR.WebCommunity.Core.Interfaces;
    using MITETOR.WebCommunity.Core.Extensions;
    using MITETOR.WebCommunity.Core.Model.Data;
    using MITETORWebDSPluginLib;

    public class WebLogin : IWebAuthentication
    {
        /* Let the class cache the login data, to be able to perform a single sign on in case persistence is not available */
        private string _cachedUsername;
        private string _cachedPassword;
        /// <summary>
        /// Holds the name read from the plugin by AuthenticatedAs, and is copied into
        /// _cachedUsername, which the getter returns.
        /// </summary>
        private string _authenticatedAs;

        private string CommunityId { get; set; }
        private IWebInstancePool WebInstancePool { get; set; }
        
        /// <summary>
        /// Optional. When null, credentials live only in the cached fields for the lifetime of this
        /// object.
        /// </summary>
        public IWebAuthenticationPersistence LoginPersistence { get; set; }
        public AuthType AuthenticationType { get; private set; }

        public WebLogin(string communityId, IWebInstancePool webInstancePool)
        {
            this.WebInstancePool = webInstancePool;
            this.CommunityId = communityId;
            this.AuthenticationType = AuthType.Login;
        }

        public bool IsAuthenticated
        {
            get
            {
                try
                {
                    this.WebInstancePool.MITETORWeb.SetProviderSafely(this.CommunityId);

                    bool authenticated = this.WebInstancePool.MITETORWebLogin.LoggedIn;
                    // Each fallback runs only when the step before it left authenticated false. A
                    // successful fallback goes through StartAuthentication, so it caches and
                    // persists the credentials again.
                    if (!authenticated)
                    {
                        authenticated = this.LoginWithCachedData();
                    }
                    if (this.LoginPersistence != null && !authenticated)
                    {
                        return this.LoginWithPersistentData();
                    }

                    return authenticated;
                }
                catch (Exception)
                {
                    // Any exception, including one from a fallback login, is reported as false.
                    return false;
                }

            }
        }

        public string AuthenticatedAs
        {
            get
            {
                // The lookup order is the cached name, then the persisted record, then the
                // plugin's current UserName. After CloseAuthentication the cache holds empty
                // strings, so the next read loads the name again.
                if (string.IsNullOrEmpty(_cachedUsername))
                {
                    this.CachePersistentData();
                }
                if (string.IsNullOrEmpty(_cachedUsername))
                {
                    this.WebInstancePool.MITETORWeb.SetProviderSafely(this.CommunityId);
                    _authenticatedAs = this.WebInstancePool.MITETORWebLogin.UserName;
                    _cachedUsername = _authenticatedAs;
                }

                return _cachedUsername;
            }
        }

        public IDictionary<string, string> StartAuthentication(IDictionary<string, string> data)
        {
            try
            {
                // Both locals are the same per-thread plugin object, so setting the provider
                // through the pool also applies to webPlugin and authentication.
                INOSWeb webPlugin = this.WebInstancePool.MITETORWeb;
                INOSWebLogin authentication = this.WebInstancePool.MITETORWebLogin;

                this.WebInstancePool.MITETORWeb.SetProviderSafely(this.CommunityId);

                // data must contain "username" and "password". A missing key throws
                // KeyNotFoundException, which the catch below does not wrap.
                webPlugin.Property["login"] = data["username"];
                webPlugin.Property["password"] = data["password"];

                if (!authentication.Login())
                {
                    throw new ApplicationException("Login failed.");
                }
                // Caching and persisting happen only after Login returns true, so a rejected login
                // leaves earlier credentials in place.
                this.CacheLoginData(data);
                if (this.LoginPersistence != null)
                {
                    this.PersistLoginData(data);
                }

                // Login needs no further step, so the result is empty.
                return new Dictionary<string, string>();
            }
            catch (ExternalException externalException)
            {
                throw new ApplicationException("Login failed.", externalException);
            }
        }

        /// <summary>
        /// Left empty because StartAuthentication already completes the login.
        /// </summary>
        public void CommitAuthentication(string url = null)
        {
        }

        public void CloseAuthentication()
        {
            try
            {
                INOSWeb webPlugin = this.WebInstancePool.MITETORWeb;
                INOSWebLogin authentication = this.WebInstancePool.MITETORWebLogin;

                webPlugin.SetProviderSafely(this.CommunityId);

                if (!authentication.Logout())
                {
                    throw new ApplicationException("Logout failed.");
                }
                // Credentials are cleared only after a successful logout, so a failed logout keeps
                // them for the retries in IsAuthenticated.
                this.ClearCachedLoginData();
                if (this.LoginPersistence != null)
                {
                    this.DeletePersistentLoginData();
                }
            }
            catch (ExternalException externalException)
            {
                throw new ApplicationException("Logout failed.", externalException);
            } 
        }

        private void CachePersistentData()
        {
            if (LoginPersistence != null)
            {
                IDictionary<string, string> persistedData =
                    LoginPersistence.LoadAuthenticationData(this.CommunityId);
                if (persistedData != null)
                {
                    _cachedUsername = (string) persistedData["username"];
                    _cachedPassword = (string) persistedData["password"];
                }
            }
        }

        private bool LoginWithPersistentData()
        {
            IDictionary<string, string> persistedData = this.LoginPersistence.LoadAuthenticationData(this.CommunityId);
            // A null record means nothing complete is stored. A failed login attempt here is
            // swallowed and reported as false.
            if (persistedData != null)
            {
                try
                {
                    this.StartAuthentication(persistedData);
                    return true; 
                }
                catch (ApplicationException)
                {
                }
            }

            return false;
        }

        private bool LoginWithCachedData()
        {
            Dictionary<string, string> cachedData = new Dictionary<string, string>();
            // Both values must be non-empty. After ClearCachedLoginData the dictionary stays empty
            // and no login is tried.
            if (!string.IsNullOrEmpty(_cachedUsername) && !string.IsNullOrEmpty(_cachedPassword))
            {
                cachedData["username"] = _cachedUsername;
                cachedData["password"] = _cachedPassword;
            }
            if (cachedData.Keys.Count > 0)
            {
                try
                {
                    this.StartAuthentication(cachedData);
                    return true; 
                }
                catch (ApplicationException)
                {
                }
            }

            return false;
        }

        private void CacheLoginData(IDictionary<string, string> data)
        {
            _cachedUsername = data["username"];
            _cachedPassword = data["password"];
        }

        private void PersistLoginData(IDictionary<string, string> data)
        {
            Dictionary<string, string> storableKeys = new Dictionary<string, string>();

            // Only keys listed by the persistence are copied, and if data lacks any of them
            // nothing is stored. Example: with Keys username and password, data holding both
            // stores two entries, while data without password stores nothing.
            foreach (string key in this.LoginPersistence.Keys)
            {
                if (data.ContainsKey(key))
                {
                    storableKeys[key] = data[key];
                }
                else
                {
                    return;
                }
            }

            this.LoginPersistence.StoreAuthenticationData(this.CommunityId, storableKeys);
        }

        private void ClearCachedLoginData()
        {
            // Uses empty strings rather than null; the IsNullOrEmpty checks treat both as absent.
            _cachedUsername = string.Empty;
            _cachedPassword = string.Empty;
        }

        private void DeletePersistentLoginData()
        {
            this.LoginPersistence.DeleteAuthenticationData(this.CommunityId);
        }
    }
}
