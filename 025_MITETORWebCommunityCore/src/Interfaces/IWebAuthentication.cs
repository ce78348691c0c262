namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Collections.Generic;
    using MITETOR.WebCommunity.Core.Model.Data;

    /// <summary>
    /// One sign-in session for a community, of the kind given by AuthenticationType.
    /// </summary>
    public interface IWebAuthentication
    {
        AuthType AuthenticationType { get; }

        bool IsAuthenticated { get; }

        string AuthenticatedAs { get; }

        /// <summary>
        /// Starts sign-in from the given key and value data and returns key and value data.
        /// </summary>
        IDictionary<string, string> StartAuthentication(IDictionary<string, string> data);

        /// <summary>
        /// Commits the User-Authentication process and optionally navigate MITETOR player's
        /// web browser to the specified URL, if no URL is specified it will use the current URL
        /// </summary>
        /// <param name="url">URL to navigate to</param>
        void CommitAuthentication(string url = null);

        /// <summary>
        /// Closes the User-Authentication process
        /// </summary>
        void CloseAuthentication();
    }
}
