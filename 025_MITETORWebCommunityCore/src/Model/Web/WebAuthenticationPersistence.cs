/*
 * Stores, reads and deletes a fixed set of string entries per id in a credential manager, using
 * the id as the manager's Domain. Each public method first calls PointToId. The manager's Domain
 * is therefore shared state that the following Has, Get, Put or Del calls depend on. Keys decides
 * which entries make up one complete record.
 */
namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using MITETOR.WebCommunity.Core.Interfaces;
    using MITETORCredentialStorageLib;

    public class WebAuthenticationPersistence : IWebAuthenticationPersistence
    {
        private INOSCredentialManager MITETORCredentialManager { get; set; }
        private IList<string> keys;

        public WebAuthenticationPersistence(INOSCredentialManager mitetorCredentialManager, IList<string> keys)
        {
            this.Keys = keys;
            this.MITETORCredentialManager = mitetorCredentialManager;
        }

        /// <summary>
        /// Keys lists the names that form one complete record. Loading needs all of them, and
        /// storing rejects data that lacks any of them.
        /// </summary>
        public IList<string> Keys
        {
            get { return this.keys; }
            private set { this.keys = value; }
        }

        public IDictionary<string, string> LoadAuthenticationData(string id)
        {
            try
            {
                this.PointToId(id);
                IDictionary<string, string> dict = new Dictionary<string, string>();
                foreach (string key in this.Keys)
                {
                    if (this.MITETORCredentialManager.Has(key))
                    {
                        dict[key] = this.MITETORCredentialManager.Get(key);
                    }
                    else
                    {
                        // A record missing any single key counts as absent, so null is returned
                        // and no partial dictionary is given back.
                        return null;
                    }
                }

                return dict;
            }
            catch (ExternalException)
            {
                // An ExternalException from the store gives an empty dictionary, which differs
                // from the null returned for a missing key.
                return new Dictionary<string, string>();
            }
        }

        public void StoreAuthenticationData(string id, IDictionary<string, string> data)
        {
            // Intersect yields distinct keys, so the check passes when every key in Keys is
            // present, and extra keys are allowed and stored. Example: Keys {username, password}
            // and data {username, password, extra} give an intersection of 2, equal to Keys.Count,
            // and all three entries are written.
            if (!(data.Keys.Intersect(this.Keys).ToList().Count == this.Keys.Count))
            {
                throw new ApplicationException("Dictionary doesn't contain all Keys");
            }

            try
            {
                this.PointToId(id);
                foreach (string key in data.Keys)
                {
                    this.MITETORCredentialManager.Put(key, data[key]);
                }
            }
            catch (ExternalException)
            {
            }
        }

        public IDictionary<string, string> DeleteAuthenticationData(string id)
        {
            try
            {
                // Loading first both points the manager at id and finds which keys exist. If any
                // key is missing, nothing is deleted and an empty dictionary is returned.
                IDictionary<string, string> removedData = this.LoadAuthenticationData(id);
                if (removedData == null)
                    return new Dictionary<string, string>();

                foreach (string key in removedData.Keys)
                {
                    this.MITETORCredentialManager.Del(key);
                }

                return removedData;
            }
            catch (ExternalException)
            {
                return new Dictionary<string, string>();
            }
        }

        private void PointToId(string id)
        {
            this.MITETORCredentialManager.Domain = id;
        }
    }
}
