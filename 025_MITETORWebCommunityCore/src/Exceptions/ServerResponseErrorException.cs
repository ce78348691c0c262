namespace MITETOR.WebCommunity.Core.Exceptions
{
    using System;

    /// <summary>
    /// The community server refused an operation; Message holds the server's reason.
    /// </summary>
    public class ServerResponseErrorException : ApplicationException
    {
        public ServerResponseErrorException(string message)
            : base(message)
        {
        }
    }
}
