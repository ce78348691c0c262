// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// WMPPlaylistProvider: the playlists of Windows Media Player: the playlist files (*.wpl) that it
// keeps in the Playlists folder of the user's music folder. A .wpl file is SMIL: its name is the
// head's title (else the file name), its tracks the media elements of the body's sequence, each
// naming its file relative to the playlist's folder; a playlist that holds a smartPlaylist query is
// an auto playlist. No folder: no playlists; a file that cannot be read is left out.

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Elnolin.Sdk.ExternalPlaylist.PlaylistProvider
{
    public class WMPPlaylistProvider : PlaylistProviderBase
    {
        protected override IList<ExternalPlaylistViewModel> ReadPlaylists()
        {
            string folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic), "Playlists");
            if (!Directory.Exists(folder))
                return new ExternalPlaylistViewModel[0];

            return Directory.GetFiles(folder, "*.wpl")
                .Select(file => ReadOrDefault(file, () => ReadPlaylist(file), null))
                .Where(playlist => playlist != null)
                .ToList();
        }

        private static ExternalPlaylistViewModel ReadPlaylist(string file)
        {
            XElement smil = LoadDocument(file).Root;
            XElement title = smil.Elements("head").Elements("title").FirstOrDefault();
            return new ExternalPlaylistViewModel(
                title != null && title.Value.Length > 0 ? title.Value : Path.GetFileNameWithoutExtension(file),
                smil.Descendants("smartPlaylist").Any(),
                Media(smil).Count(),
                () => ReadOrDefault(file, () => ReadTracks(file), new ExternalPlaylistTrack[0]));
        }

        private static IList<ExternalPlaylistTrack> ReadTracks(string file)
        {
            string folder = Path.GetDirectoryName(file);
            return Media(LoadDocument(file).Root)
                .Select(media => (string)media.Attribute("src"))
                .Where(source => !string.IsNullOrEmpty(source))
                .Select(source => Path.GetFullPath(Path.Combine(folder, source.Replace('\\', Path.DirectorySeparatorChar))))
                .Select(path => new ExternalPlaylistTrack(Path.GetFileNameWithoutExtension(path), path))
                .ToList();
        }

        private static IEnumerable<XElement> Media(XElement smil)
        {
            return smil.Elements("body").Elements("seq").Elements("media");
        }
    }
}
