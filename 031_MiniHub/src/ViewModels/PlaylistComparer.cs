/*
 * Compares playlists by Name alone, so same-named playlists count as duplicates, for example in
 * Distinct. One shared comparer is exposed through Instance.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.Wpf;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    #region Image/Video
    /// <summary>
    /// PlaylistComparer is used for distinct playlist by name
    /// </summary>
    class PlaylistComparer : IEqualityComparer<Playlist>
    {
        public bool Equals(Playlist x, Playlist y)
        {
            // Two nulls are equal and a null never equals a non-null playlist. The y check runs
            // only when x is non-null, so it returns false there.
            if (x == null)
            {
                return (y == null);
            }

            if (y == null)
            {
                return (x == null);
            }

            return x.Name == y.Name;
        }

        public int GetHashCode(Playlist obj)
        {
            if (obj == null)
            {
                // Unlike Equals, a null playlist is rejected here, while a null Name simply hashes
                // to 0.
                throw new ArgumentNullException("obj");
            }

            object name = obj.Name;
            return name == null ? 0 : name.GetHashCode();
        }

        private static IEqualityComparer<Playlist> instance = new PlaylistComparer();

        public static IEqualityComparer<Playlist> Instance
        {
            get { return instance; }
        }
    }
    #endregion
}
