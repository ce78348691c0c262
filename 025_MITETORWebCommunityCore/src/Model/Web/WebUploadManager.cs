/*
 * Uploads a file or stream to a community through the calling thread's pooled plugin instance.
 * Each upload checks the community's authentication manager and then sets the community as
 * provider. The overloads that take properties write them as plugin properties before delegating
 * to the plain overloads. Failures surface as ApplicationException, or as
 * ServerResponseErrorException when the plugin supplies a message.
 */
namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using MITETOR.WebCommunity.Core.Extensions;
    using MITETOR.WebCommunity.Core.Interfaces;
    using MITETOR.WebCommunity.Core.Exceptions;
    using MITETOR.WebCommunity.Core.Model.Data;
    using MITETORWebDSPluginLib;

    public class WebUploadManager : IWebUploadManager
    {
        private IWebInstancePool WebInstancePool { get; set; }

        public WebUploadManager(IWebInstancePool webInstancePool)
        {
            this.WebInstancePool = webInstancePool;
        }

        public void Upload(ICommunity community, ITransferStream stream, string filename)
        {
            // When the community is not authenticated, the method returns without uploading or
            // throwing. Reading IsAuthenticated may itself attempt a login, depending on the
            // authentication manager.
            if (community.AuthenticationManager.IsAuthenticated)
            {
                try
                {
                    this.WebInstancePool.MITETORWeb.SetProviderSafely(community.Id);

                    if (!this.WebInstancePool.MITETORWebUpload.UploadStream(stream, filename))
                    {
                        // On a false result, the error info from the same per-thread instance
                        // supplies a server message when one is present.
                        INOSWebErrorInfo errorInfo = this.WebInstancePool.MITETORWebErrorInfo;

                        if (errorInfo != null && !string.IsNullOrEmpty(errorInfo.ErrorMessage))
                            throw new ServerResponseErrorException(errorInfo.ErrorMessage);

                        throw new ApplicationException("Upload operation failed.");
                    }
                }
                catch (ExternalException)
                {
                    // The ExternalException is replaced by an ApplicationException without an
                    // inner exception. The exceptions thrown inside the try are not
                    // ExternalExceptions, so they pass through unchanged.
                    throw new ApplicationException("Upload operation failed.");
                }
            }
        }

        public void Upload(ICommunity community, string filename)
        {
            if (community.AuthenticationManager.IsAuthenticated)
            {
                try
                {
                    this.WebInstancePool.MITETORWeb.SetProviderSafely(community.Id);

                    // The file overload reads no error info and reports failure only as a generic
                    // ApplicationException.
                    if (!this.WebInstancePool.MITETORWebUpload.Upload(filename))
                    {
                        throw new ApplicationException("Upload operation failed.");
                    }
                }
                catch (ExternalException)
                {
                    throw new ApplicationException("Upload operation failed.");
                }
            }
        }

        public void Upload(ICommunity community, ITransferStream stream, string filename, IDictionary<UploadProperty, string> properties)
        {
            // Properties are written before the authentication check in the delegated Upload, so
            // they are set even when no upload follows.
            this.SetProperties(community, properties);
            this.Upload(community, stream, filename);
        }

        public void Upload(ICommunity community, string filename, IDictionary<UploadProperty, string> properties)
        {
            this.SetProperties(community, properties);
            this.Upload(community, filename);
        }

        private void SetProperties(ICommunity community, IDictionary<UploadProperty, string> properties)
        {
            try
            {
                this.WebInstancePool.MITETORWeb.SetProviderSafely(community.Id);

                foreach (UploadProperty key in properties.Keys)
                {
                    // Property names are the UploadProperty member names in lower case. A plugin
                    // failure while setting them is swallowed, and the upload still proceeds.
                    this.WebInstancePool.MITETORWeb.Property[key.ToString().ToLower()] = properties[key];
                }
            }
            catch (ExternalException)
            {
            }
        }
    }
}
