/*
 * Holds the metadata of a single track, such as title, track number, album, artist, genre and
 * year, as settable properties tagged with metadata keys. It also holds a cover image built on
 * demand from AlbumArtStream by AlbumArtFactoryMethod. A DiscInfo that owns these tracks disposes
 * each one during its own disposal. Reading AlbumArt caches the built image through the property
 * setter, so the mime type and count are filled in as a side effect. Dispose releases the image
 * and the stream, and a finalizer runs only when Dispose was never called.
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
    /// Class used to store IChannelData.Track informations.
    /// </summary>
    public class TrackData : IMetaDataType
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
        public TrackData(string id)
        {            
            // Id can only be assigned here because its setter is private.
            Id = id;
            // AdvancedTrackData and UnmappedProperties are created up front. AlbumArtStream and
            // AlbumArtFactoryMethod stay null until they are set from outside.
            AdvancedTrackData = new AdvancedTrackData();
            UnmappedProperties = new Dictionary<string, object>();                       
        }

        #region Destructor

        /// <summary>
        /// <see cref="IDisposable"/>
        /// </summary>
        ~TrackData()
        {   
            // Passing false means the finalizer only marks the object as disposed and does not
            // touch the stream.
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
        /// <see cref="ITrackData.Album"/>
        /// </summary>
        [LocalizableDescription(StringId.IDS_ALBUM)]
        [IsRevocablePropertyControlRevocableProperty]
        [AssociatedMetaData("NMDS.MetaData.Album")]
        public string Album { get; set; }

        /// <summary>
        /// <see cref="ITrackData.Artist"/>
        /// </summary>
        [AssociatedMetaData("NMDS.MetaData.Creator")]
        [IsRevocablePropertyControlRevocableProperty]
        [LocalizableDescription(StringId.IDS_ARTIST)]
        public string Artist { get; set; }

        /// <summary>
        /// <see cref="ITrackData.Genre"/>
        /// </summary>
        [LocalizableDescription(StringId.IDS_GENRE)]
        [AssociatedMetaData("NMDS.MetaData.Genre")]
        [IsRevocablePropertyControlRevocableProperty(HasPropertyValuesType = PropertyValuesType.Genres)]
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
        /// <see cref="ITrackData.Title"/>
        /// </summary>
        [LocalizableDescription(StringId.IDS_TITLE)]
        [IsRevocablePropertyControlRevocableProperty]
        [AssociatedMetaData("NMDS.MetaData.Title")]
        public string Title { get; set; }

        /// <summary>
        /// <see cref="ITrackData.Track"/>
        /// </summary>
        [LocalizableDescription(StringId.IDS_TRACK)]
        [IsRevocablePropertyControlRevocableProperty]
        [AssociatedMetaData("NMDS.MetaData.TrackNumber")]
        public string Track { get; set; }

        /// <summary>
        /// <see cref="IMetaDataType.AlbumArt"/>
        /// </summary>
        [AssociatedMetaData("NMDS.MetaData.CoverArtFrontImage.0")]
        [IsAlbumArtRevocableProperty]
        public BitmapFrame AlbumArt 
        {
            get
            {
                // The factory is called only while no image is cached. With no factory the getter
                // returns null and nothing is stored.
                if (_albumArt == null)
                {
                    // The built image is assigned through the AlbumArt setter, so the first
                    // successful read also sets AlbumArtMimeType to "image/jpeg" and AlbumArtCount
                    // to "1". If the factory yields null, the next read calls it again.
                    return AlbumArtFactoryMethod == null ? null : AlbumArt = AlbumArtFactoryMethod(AlbumArtStream);                    
                }
                return _albumArt;
            }

            set
            {
                // Any assignment, null included, rewrites the mime type and count below.
                _albumArt = value;
                AlbumArtMimeType = "image/jpeg";
                AlbumArtCount = "1";
            }
        }        

        /// <summary>
        /// Created by the constructor, so it is non-null unless a caller replaces it.
        /// </summary>
        public AdvancedTrackData AdvancedTrackData { get; set; }                   
        /// <summary>
        /// <see cref="IChannelData.AlbumArtStream"/>
        /// </summary>
        public Stream AlbumArtStream { get; set; }

        /// <summary>
        /// <see cref="IChannelData.AlbumArtFactoryMethod"/>
        /// </summary>
        public Func<Stream, BitmapFrame> AlbumArtFactoryMethod { get; set; }

        #region IMetadata

        /// <summary>
        /// <see cref="IMetaDataType.Dispose()"/>
        /// </summary>
        public void Dispose()
        {
            // Only the first call does any work. Later calls see the flag and return at once.
            if (!_disposed)
            {
                Dispose(true);
                // Explicit disposal has already released everything, so the finalizer is
                // suppressed.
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
                // Reading AlbumArt here runs the getter. An image may therefore be built from the
                // stream just before it is cleared.
                if(AlbumArt != null)
                {
                    // Clearing through the setter still writes "image/jpeg" and "1" to the mime
                    // type and count.
                    AlbumArt = null;
                }
                if(AlbumArtStream != null)
                {
                    // The stream is closed and the reference dropped, so a later lazy build would
                    // hand null to the factory.
                    AlbumArtStream.Dispose();
                    AlbumArtStream = null;
                }
            }
            // The flag is set whether disposal came from Dispose or from the finalizer.
            _disposed = true;
        }

        #endregion
    }
}
