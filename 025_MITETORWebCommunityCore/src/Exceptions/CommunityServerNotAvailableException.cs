namespace MITETOR.WebCommunity.Core.Exceptions
{
    using System;

    /// <summary>
    /// The community server can't be reached.
    /// </summary>
    public class CommunityServerNotAvailableException : ApplicationException
    {
    }
}
