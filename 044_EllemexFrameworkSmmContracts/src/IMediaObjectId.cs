/*
 * A COM-visible id contract made of a folder id and a base name plus a 64-bit hash, comparable
 * with other IMediaObjectId instances.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [Guid("7A25140D-1A55-4E9F-83CC-3E022DD06EAC")]
    [ComVisible(true)]
    public interface IMediaObjectId : IEquatable<IMediaObjectId>
    {
        string BaseName { get; }
        long FolderId { get; }
        long LongHash { get; }
        string ToString();

        /// <summary>
        /// In MediaObjectId this is true exactly when FolderId equals -7.
        /// </summary>
        bool IsEllemexConnectFileId { get; }
    }
}
