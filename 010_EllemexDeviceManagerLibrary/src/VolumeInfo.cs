/*
 * Holds one volume's descriptive data: sizes, names, type, writability and a map from media kind
 * to storage URI. Only VolumeCapacityDescription raises PropertyChanged, and the other setters
 * store values silently. Equality and the hash code depend only on Uri, so two instances with the
 * same Uri are equal whatever their other fields hold. IsOnExternalHardDisk queries the drive
 * again on every read.
 */
using DeviceConnectorLib;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.Framework.Toolkit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Ellemex.DeviceManagerLibrary
{
    public class VolumeInfo : System.ComponentModel.INotifyPropertyChanged
    {
        #region Constants and Fields

        private string _volumeCapacityDescription;
        private NMDevVolumeType _volumeInfoType;
        private bool _isWritable;
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #endregion//consts and fields

        #region Public Constructors

        /// <summary>
        /// Returns null when no path has been saved for the kind.
        /// </summary>
        public System.Uri TryGetStoragePath(MediaKind mediaKind)
        {
            System.Uri uri = null;

            return (_storagePaths.TryGetValue(mediaKind, out uri)) ? uri : null;
        }

        /// <summary>
        /// The first path saved for a kind wins, and later calls for the same kind are ignored
        /// rather than overwriting it.
        /// </summary>
        public void SaveStoragePath(MediaKind mediaKind, System.Uri path)
        {
            if (!_storagePaths.ContainsKey(mediaKind))
            {
                _storagePaths.Add(mediaKind, path);
            }
        }

        /// <summary>
        /// Hands out the backing dictionary itself, so callers can add or replace entries without
        /// the first-wins rule of SaveStoragePath.
        /// </summary>
        public System.Collections.Generic.IDictionary<MediaKind, System.Uri> StoragePaths { get { return _storagePaths; } }
        #endregion//ctr

        #region Public Properties


        /// <summary>
        /// Translates Uri to a file URI and builds a DriveInfo from its local path, returning true
        /// only when the drive type is Fixed. COM and IO-related exceptions, such as a volume that
        /// is no longer present, yield false, and any other exception propagates.
        /// </summary>
        public bool IsOnExternalHardDisk
        {
            get
            {
                try
                {
                    Uri volumeUri = VolumeIdPathMapper.TranslateToFileUri(Uri);
                    var driveInfo = new DriveInfo(volumeUri.LocalPath);

                    return driveInfo.DriveType == DriveType.Fixed;
                }
                catch (Exception e)
                {
                    if (e.IsComException() || e.IsIORelatedException())
                    {
                        return false;
                    }
                    throw;
                }
            }
        }

        public long TotalSpace { get; set; }

        public long FreeSpace { get; set; }

        public string VolumeDescription { get; set; }

        public string VolumeCapacityDescription
        {
            get { return _volumeCapacityDescription; }
            set
            {
                _volumeCapacityDescription = value;
                // Bindings to any other property of this class get no change notification.
                ReportPropertyChanged("VolumeCapacityDescription");
            }
        }

        public string VolumeName { get; set; }

        public bool IsDeviceFixedMemory { get; set; }

        public long PKDrive { get; set; }

        public long ImageFilesSize { get; set; }

        public long MusicFilesSize { get; set; }

        public long VideoFilesSize { get; set; }

        public long OtherFilesSize { get; set; }

        public System.Uri Uri { get; set; }

        public System.Uri FilePath { get; set; }

        public NMDevVolumeType VolumeInfoType
        {
            get { return _volumeInfoType; }
            // Read-only outside this assembly.
            internal set { _volumeInfoType = value; }
        }

        public bool IsWritable
        {
            get { return _isWritable; }
            // Read-only outside this assembly.
            internal set { _isWritable = value; }
        }

        public bool IsChecked { get; set; }

        private readonly IDictionary<MediaKind, System.Uri> _storagePaths = new Dictionary<MediaKind, System.Uri>();

        #endregion

        #region Events

        /// <summary>
        /// Lock-free subscription: each pass combines the handler with the delegate last read, and
        /// CompareExchange installs the result only if the field still holds that delegate. If
        /// another thread changed it in between, the loop retries with the newer value, so
        /// concurrent subscriptions are not lost.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler origHandler;
                System.ComponentModel.PropertyChangedEventHandler currentHandler = _propertyChanged;

                do
                {
                    origHandler = currentHandler;

                    System.ComponentModel.PropertyChangedEventHandler newHandler = (System.ComponentModel.PropertyChangedEventHandler)Delegate.Combine(origHandler, value);

                    currentHandler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, origHandler);

                } while (currentHandler != origHandler);
            }
            // Same retry loop as add, using Delegate.Remove.
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler origHandler;
                System.ComponentModel.PropertyChangedEventHandler currentHandler = _propertyChanged;

                do
                {
                    origHandler = currentHandler;

                    System.ComponentModel.PropertyChangedEventHandler newHandler = (System.ComponentModel.PropertyChangedEventHandler)Delegate.Remove(origHandler, value);

                    currentHandler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, origHandler);

                } while (currentHandler != origHandler);
            }
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        protected void ReportPropertyChanged(string property)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// System.Uri overloads ==, so this compares URI values, and two null Uris count as equal.
        /// </summary>
        public bool Equals(System.Uri uri)
        {
            return Uri == uri;
        }

        /// <summary>
        /// Returns false for null or for any object that is not a VolumeInfo, otherwise compares
        /// Uri through the typed overload.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var deviceInfo = obj as VolumeInfo;
            return deviceInfo != null && Equals(deviceInfo);
        }

        public override int GetHashCode()
        {
            // A null Uri hashes to 0, matching Equals, which treats two null Uris as equal.
            return Uri == null ? 0 : Uri.GetHashCode();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Unlike the object overload, a null argument throws instead of returning false.
        /// </summary>
        public bool Equals(VolumeInfo volumeInfo)
        {
            if (volumeInfo == null)
                throw new ArgumentNullException("volumeInfo");

            return Uri == volumeInfo.Uri;
        }
        #endregion
    }
}
