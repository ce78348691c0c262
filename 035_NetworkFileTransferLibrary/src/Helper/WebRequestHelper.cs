using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using NetworkFileTransferLibrary.Download;

namespace NetworkFileTransferLibrary.Helper
{
    internal static class WebRequestHelper
    {
        /// <summary>
        /// Create a new web request indicate by the request path.
        /// </summary>
        /// <param name="requestPath">The path of web request.</param>
        /// <returns>Return a new web request.</returns>
        public static WebRequest CreateWebRequest(Uri requestPath)
        {
            // WebRequest.Create throws for a null URI or an unregistered scheme. Those cases are
            // logged and returned as null, so callers must check for null.
            try
            {
                return WebRequest.Create(requestPath);
            }
            catch (Exception e)
            {
                if (e.IsWebRequestRelatedException() || e.IsIORelatedException())
                {
                    Trace.TraceError("CreateWebRequest - Cannot connect to {0}, we got an exception: {1}", requestPath, e.ToString());
                    return null;
                }

                // Any other exception is rethrown with its original stack.
                throw;
            }
        }

        /// <summary>
        /// Set custom parameter for getting the length of data indicate by the request path.
        /// </summary>
        /// <param name="request">The web request.</param>
        public static TaskProtocol SetWebRequestForContentLength(this WebRequest request)
        {
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                // Turning off keep-alive closes the connection after this request. The HTTP method
                // is left unchanged.
                httpRequest.KeepAlive = false;
                return TaskProtocol.HTTP;
            }
            var ftpRequest = request as FtpWebRequest;
            if (ftpRequest != null)
            {
                // FTP needs the SIZE command set explicitly to learn the length. Clearing Proxy
                // makes the request connect to the server directly.
                ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;
                ftpRequest.KeepAlive = false;
                ftpRequest.Proxy = null;
                return TaskProtocol.FTP;
            }
            // Any other request type is left untouched.
            return TaskProtocol.Undefined;
        }

        /// <summary>
        /// Arrange a request indicate by the start position and length of segment.
        /// </summary>
        /// <param name="request">The web request.</param>
        /// <param name="startPosition">The start position to download.</param>
        /// <param name="endposition">The end position to download.</param>
        public static void SetDownloadArrange(this WebRequest request, long startPosition, long endposition)
        {
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.KeepAlive = false;
                // Both ends are inclusive. For example, start 0 and end 1023 asks for 1024 bytes.
                httpRequest.AddRange(startPosition, endposition);
            }
            else
            {
                var ftpRequest = request as FtpWebRequest;
                if (ftpRequest != null)
                {
                    // FTP has no end position. ContentOffset only sets where the transfer starts,
                    // so the reader must stop at the segment end itself. Transfers use active mode
                    // and binary.
                    ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                    ftpRequest.KeepAlive = false;
                    ftpRequest.Proxy = null;
                    ftpRequest.UsePassive = false;
                    ftpRequest.UseBinary = true;
                    ftpRequest.ContentOffset = startPosition;
                }
            }
        }

        /// <summary>
        /// Aborts a web request.
        /// </summary>
        public static void AbortRequest(this WebRequest request)
        {
            // Unlike CreateWebRequest, a null request throws here.
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            // Failures of web-related types during Abort are absorbed, and any other exception is
            // rethrown.
            try
            {
                request.Abort();
            }
            catch (Exception e)
            {
                if (!e.IsWebRequestRelatedException())
                {
                    throw;
                }
            }
        }
    }
}
