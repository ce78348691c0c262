// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ITunesPlaylistProvider: the playlists of iTunes, read from the library file that iTunes keeps
// for other programs ("iTunes Music Library.xml" or "iTunes Library.xml", a property list, in the
// iTunes folder of the user's music folder). The library itself, the master list and the built-in
// lists (music, films, podcasts …), folders and hidden lists are not reported; a smart playlist
// is an auto playlist. A playlist's tracks are those of the library's track list that its items
// name, with their file (the library's file:// location as a local path). No file (iTunes not
// installed) or an unreadable one: no playlists.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Elnolin.Sdk.ExternalPlaylist.PlaylistProvider
{
    public class ITunesPlaylistProvider : PlaylistProviderBase
    {
        private static readonly string[] LibraryFileNames = { "iTunes Music Library.xml", "iTunes Library.xml" };

        protected override IList<ExternalPlaylistViewModel> ReadPlaylists()
        {
            string musicFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            string libraryFile = LibraryFileNames.Select(name => Path.Combine(Path.Combine(musicFolder, "iTunes"), name)).FirstOrDefault(File.Exists);
            var none = new ExternalPlaylistViewModel[0];
            return libraryFile == null ? none : ReadOrDefault(libraryFile, () => ReadPlaylists(libraryFile), none);
        }

        private static IList<ExternalPlaylistViewModel> ReadPlaylists(string libraryFile)
        {
            var result = new List<ExternalPlaylistViewModel>();
            foreach (XElement playlist in Playlists(LoadLibrary(libraryFile)))
            {
                if (IsTrue(playlist, "Master") || ValueOf(playlist, "Distinguished Kind") != null
                    || IsTrue(playlist, "Folder") || IsFalse(playlist, "Visible"))
                    continue;

                string id = IdOf(playlist);
                XElement items = ValueOf(playlist, "Playlist Items");
                result.Add(new ExternalPlaylistViewModel(
                    TextOf(playlist, "Name") ?? string.Empty,
                    ValueOf(playlist, "Smart Info") != null,
                    items == null ? 0 : items.Elements("dict").Count(),
                    () => ReadOrDefault(libraryFile, () => ReadTracks(libraryFile, id), new ExternalPlaylistTrack[0])));
            }

            return result;
        }

        private static IList<ExternalPlaylistTrack> ReadTracks(string libraryFile, string playlistId)
        {
            XElement library = LoadLibrary(libraryFile);
            XElement tracks = library == null ? null : ValueOf(library, "Tracks");
            XElement playlist = Playlists(library).FirstOrDefault(item => IdOf(item) == playlistId);
            XElement items = playlist == null ? null : ValueOf(playlist, "Playlist Items");
            if (tracks == null || items == null)
                return new ExternalPlaylistTrack[0];

            return items.Elements("dict")
                .Select(item => ValueOf(tracks, TextOf(item, "Track ID")))
                .Where(track => track != null)
                .Select(track => new ExternalPlaylistTrack(TextOf(track, "Name"), LocalPathOf(TextOf(track, "Location"))))
                .ToList();
        }

        private static XElement LoadLibrary(string libraryFile)
        {
            XDocument document = LoadDocument(libraryFile);
            return document.Root == null ? null : document.Root.Element("dict");
        }

        private static IEnumerable<XElement> Playlists(XElement library)
        {
            XElement playlistArray = library == null ? null : ValueOf(library, "Playlists");
            return playlistArray == null ? Enumerable.Empty<XElement>() : playlistArray.Elements("dict");
        }

        private static string IdOf(XElement playlist)
        {
            return TextOf(playlist, "Playlist Persistent ID") ?? TextOf(playlist, "Playlist ID");
        }

        /// <summary>
        /// iTunes writes locations as file://localhost/… URIs.
        /// </summary>
        private static string LocalPathOf(string location)
        {
            Uri uri;
            if (location == null || !Uri.TryCreate(location.Replace("file://localhost/", "file:///"), UriKind.Absolute, out uri) || !uri.IsFile)
                return location;
            return uri.LocalPath;
        }

        /// <summary>
        /// The value element that follows &lt;key&gt;key&lt;/key&gt; in a property-list dict.
        /// </summary>
        private static XElement ValueOf(XElement dict, string key)
        {
            XElement keyElement = dict.Elements("key").FirstOrDefault(k => k.Value == key);
            return keyElement == null ? null : keyElement.ElementsAfterSelf().FirstOrDefault();
        }

        private static string TextOf(XElement dict, string key)
        {
            XElement value = ValueOf(dict, key);
            return value == null ? null : value.Value;
        }

        private static bool IsTrue(XElement dict, string key)
        {
            XElement value = ValueOf(dict, key);
            return value != null && value.Name == "true";
        }

        private static bool IsFalse(XElement dict, string key)
        {
            XElement value = ValueOf(dict, key);
            return value != null && value.Name == "false";
        }
    }
}
