/*
 * Builds a generic media source from the factory. When that source is a file source, it hands over
 * the stream and the URI's local path; any other kind of source is returned as created.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using NMPlaybackComponentLib;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Extends INMPCMediaSourceFactory
    /// </summary>
    public static class MediaSourceFactoryExtensions
    {
        /// <summary>
        /// Returns a new media source object given path and/or stream.
        /// </summary>
        public static INMPCMediaSource CreateMediaSource(this INMPCMediaSourceFactory factory, Uri uri, IStream stream)
        {
            if (factory == null) throw new ArgumentNullException("factory");
            INMPCMediaSource mediaSource = factory.CreateGenericMediaSource();
            INMPCGenericFileSource fileSource = mediaSource as INMPCGenericFileSource;
            if (fileSource != null)
            {
                fileSource.SetFileStream(stream);
                // A null uri only throws when the created source is a file source; for any other
                // source the uri is ignored.
                if (uri == null) throw new ArgumentNullException("uri");
                fileSource.SetFileUri(uri.LocalPath);
            }
            return mediaSource;
        }
    }
}
