/*
 * Holds the album-level metadata of a disc as settable properties, each tagged with a metadata
 * key, plus a list of TrackData entries and a cover image built on first read. The image comes
 * from the private field if set; otherwise AlbumArtFactoryMethod is called with AlbumArtStream and
 * the result is kept. The caller must set the stream and factory before reading AlbumArt for it to
 * be built. Dispose releases the image, the stream and every track, and a finalizer covers the
 * case where Dispose is never called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using MITETOR.MetaDataWPF.Attributes;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.StringResources;

namespace MITETOR.MetaDataWPF.Data
{
    /// <summary>
    /// Class used to store IChannelData.DiscInfo informations.
    /// </summary>
    public class DiscInfo : IMetaDataType
    {
        /// <summary>
        /// a flag what indicates that the class is deleted.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The album art.
        /// </summary>
        private BitmapFrame _albumArt;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">the meta data instace Id</param>
        public DiscInfo(string id)
        {
            // Id has a private setter, so this constructor is the only place it is assigned.
            Id = id;
            // AdvancedDiscInfo and UnmappedProperties start as empty objects, but Tracks,
            // AlbumArtStream and AlbumArtFactoryMethod stay null until a caller assigns them.
            AdvancedDiscInfo = new AdvancedDiscInfo();
            UnmappedProperties = new Dictionary<string, object>();
        }

        #region Destructor

        /// <summary>
        /// <see cref="IDisposable"/>
        /// </summary>
        ~DiscInfo()
        {
            // The finalizer passes false, so only the disposed flag is set. The stream and tracks
            // are not touched, since they may already have been finalized.
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// <see cref="IMetaDataType.Id"/>
        /// </summary>
        public string Id { get; private set; }       

        /// <summary>
        /// <see cref="IMetaDataType.AlbumArtMimeType"/>
        /// </summary>
        [AssociatedMetaData("NMDS.MetaData.CoverArtFrontMimeType.0")]
        public string AlbumArtMimeType { get; set; }

        /// <summary>
        /// <see cref="IMetaDataType.AlbumArtCount"/>
        /// </summary>
        [AssociatedMetaData("NMDS.MetaData.CoverArtFrontCount")]
        public string AlbumArtCount { get; set; }

        /// <summary>
        /// <see cref="IMetaDataType.UnmappedProperties"/>
        /// </summary>
        public IDictionary<string, object> UnmappedProperties { get; set; }

        /// <summary>
        /// <see cref="IMetaDataType.AlbumArt"/>
        /// </summary>
        [AssociatedMetaData("NMDS.MetaData.CoverArtFrontImage.0")]
        public BitmapFrame AlbumArt
        {
            get
            {
                // The image is built lazily. With no cached image and no factory, the getter
                // returns null. With a factory, the getter builds the image once and reuses it on
                // later reads.
                if (_albumArt == null)
                {
                    if (AlbumArtFactoryMethod == null)
                    {
                        return null;
                    }
                    else
                    {
                        // The result goes straight into the field and not through the setter, so
                        // AlbumArtMimeType and AlbumArtCount stay as they were. If the factory
                        // returns null, the next read calls it again.
                        _albumArt = AlbumArtFactoryMethod(AlbumArtStream);
                    }
                }
                return _albumArt;
            }
            set
            {
                _albumArt = value;
                // Every assignment, including null, marks the art as one JPEG image.
                AlbumArtMimeType = "image/jpeg";
                AlbumArtCount = "1";
            }
        }        

        /// <summary>
        /// <see cref="IDiscInfo.Album"/>
        /// </summary>
        [AssociatedMetaData("NMDS.MetaData.Album")]
        [IsRevocablePropertyControlRevocableProperty]
        [LocalizableDescription(StringId.IDS_ALBUM)]
        public string Album { get; set; }

        /// <summary>
        /// <see cref="IDiscInfo.Artist"/>
        /// </summary>
        [LocalizableDescription(StringId.IDS_ARTIST)]
        [AssociatedMetaData("NMDS.MetaData.Creator")]
        [IsRevocablePropertyControlRevocableProperty]
        public string Artist { get; set; }

        /// <summary>
        /// <see cref="IChannelData.Genre"/>
        /// </summary>
        [IsRevocablePropertyControlRevocableProperty(HasPropertyValuesType = PropertyValuesType.Genres)]
        [AssociatedMetaData("NMDS.MetaData.Genre")]
        [LocalizableDescription(StringId.IDS_GENRE)]
        public string Genre { get; set; }

        /// <summary>
        /// <see cref="IChannelData.GenreId"/>
        /// </summary>
        [AssociatedMetaData("MITETOR.MetaData.GenreId")]
        public string GenreId { get; set; }

        /// <summary>
        /// <see cref="IChannelData.Year"/>
        /// </summary>
        [LocalizableDescription(StringId.IDS_YEAR)]
        [IsRevocablePropertyControlRevocableProperty]
        [AssociatedMetaData("NMDS.MetaData.ProductionYear")]
        public string Year { get; set; }

        /// <summary>
        /// <see cref="IChannelData.Compilation"/>
        /// </summary>
        [AssociatedMetaData("MITETOR.MetaData.Compilation")]
        public bool Compilation { get; set; }

        /// <summary>
        /// Created by the constructor, so it is non-null unless a caller replaces it.
        /// </summary>
        public AdvancedDiscInfo AdvancedDiscInfo { get; set; }     

        /// <summary>
        /// <see cref="IDiscInfo.Tracks"/>
        /// </summary>
        public IList<TrackData> Tracks { get; set; }

        /// <summary>
        /// <see cref="IChannelData.AlbumArtStream"/>
        /// </summary>
        public Stream AlbumArtStream { get; set; }

        /// <summary>
        /// <see cref="IChannelData.AlbumArtFactoryMethod"/>
        /// </summary>
        public Func<Stream, BitmapFrame> AlbumArtFactoryMethod { get; set; }

        /// <summary>
        /// <see cref="IMetaDataType.Dispose()"/>
        /// </summary>
        public void Dispose()
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!_disposed)
            {
                Dispose(true);
                // After an explicit disposal the finalizer is not needed, so it is switched off.
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// <see cref="IMetaDataType.Dispose()"/>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This check reads AlbumArt through its getter. If no image was cached and a
                // factory is set, the factory runs on the stream before the stream is disposed
                // below.
                if(AlbumArt != null)
                {
                    // Assigning null through the setter also sets the mime type to "image/jpeg"
                    // and the count to "1".
                    AlbumArt = null;
                }
                if(AlbumArtStream != null)
                {
                    // The stream is disposed and then cleared. A later lazy build would then pass
                    // null to the factory.
                    AlbumArtStream.Dispose();
                    AlbumArtStream = null;
                }
                if(Tracks != null)
                {
                    // Each track is disposed in turn before the list is emptied, so the disc keeps
                    // no references to disposed tracks.
                    foreach(TrackData trackData in Tracks)
                    {
                        trackData.Dispose();
                    }
                    Tracks.Clear();
                }
            }
            // The flag is set on both the explicit and the finalizer path.
            _disposed = true;
        }
    }
}
