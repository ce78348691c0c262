using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;

namespace PlaybackLibrary
{
    /// <summary>
    /// Helpers shared by the players: list views of streams and titles, and the mapping of the
    /// engine's event names to <see cref="PlaybackEventCode"/>.
    /// </summary>
    internal static class PlaybackEventHelper
    {
        /// <summary>
        /// Gives a view over the list (its SourceCollection is the list itself) whose current
        /// position is the given index. An index outside -1..Count leaves the view before the
        /// first item (-1).
        /// </summary>
        public static ICollectionView GetNewView<T>(List<T> items, int currentIndex)
        {
            var view = new ListCollectionView(items);
            view.MoveCurrentToPosition((currentIndex >= -1 && currentIndex <= items.Count) ? currentIndex : -1);
            return view;
        }

        /// <summary>
        /// Maps an engine event name to its code. Engine names have the form
        /// "NMPC.Group.Name..{GUID}"; the last dotted part before ".." is read as the code's name
        /// (case ignored). A name that has no such code gives Unknown.
        /// </summary>
        public static PlaybackEventCode ToPlaybackEventCode(string eventName)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return PlaybackEventCode.Unknown;
            }

            var end = eventName.IndexOf("..", StringComparison.Ordinal);
            var name = (end >= 0) ? eventName.Substring(0, end) : eventName;
            name = name.Substring(name.LastIndexOf('.') + 1);

            PlaybackEventCode code;
            if (name.Length > 0 && !char.IsDigit(name[0]) && Enum.TryParse(name, true, out code))
            {
                return code;
            }
            return PlaybackEventCode.Unknown;
        }
    }
}
