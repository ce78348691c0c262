/*
 * Wraps a library file row for detection. Its path and modification time are loaded lazily on
 * first read through the library adapter and then cached. Detection tasks set IsCanceled when the
 * photo is canceled or its file is unavailable.
 */
using System;

using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugin.FaceScannerLib
{
    public class Photo
    {
        /// <summary>
        /// 照片路径
        /// </summary>
        private string photoPath;

        /// <summary>
        /// 照片修改时间
        /// </summary>
        private DateTime modificationTime = DateTime.MaxValue;

        public Photo()
        {
            IsCanceled = false;
        }

        /// <summary>
        /// A photo for a library file row, keyed by the file's key.
        /// </summary>
        public Photo(File photoEntity)
            : this()
        {
            this.PhotoKey = photoEntity.PKFile;
            this.PhotoEntity = photoEntity;
        }

        /// <summary>
        /// Copies the key, entity and flags but not the cached path or time, so the copy reloads
        /// those on first read.
        /// </summary>
        public Photo(Photo other)
        {
            if (other != null)
            {
                this.PhotoKey = other.PhotoKey;
                this.PhotoEntity = other.PhotoEntity;
                this.FaceDetectId = other.FaceDetectId;
                this.IsCanceled = other.IsCanceled;
            }
        }

        /// <summary>
        /// 照片唯一标识
        /// </summary>
        public long PhotoKey { get; set; }

        /// <summary>
        /// 相片
        /// </summary>
        public File PhotoEntity { get; set; }

        public DateTime ModificationTime
        {
            get
            {
                // MaxValue means the time is not loaded yet. A photo without an entity caches
                // MinValue, which callers treat as missing.
                if (modificationTime == DateTime.MaxValue)
                {
                    if (PhotoEntity != null)
                    {
                        TaskDispatcher.LibraryAdapter.Invoke(
                            delegate(MediaLibrary mediaLibrary)
                            {
                                modificationTime = PhotoEntity.FileModificationTime;
                            });
                    }
                    else
                    {
                        modificationTime = DateTime.MinValue;
                    }
                }

                return modificationTime;
            }
        }

        /// <summary>
        /// 检测到的人脸数量
        /// </summary>
        public int FaceDetectId { get; set; }

        public string PhotoPath
        {
            get
            {
                // Null means the path is not loaded yet. A photo without an entity caches an empty
                // string, so the lookup runs only once.
                if (photoPath == null)
                {
                    TaskDispatcher.LibraryAdapter.Invoke(
                        delegate(MediaLibrary mediaLibrary)
                        {
                            if (PhotoEntity != null)
                            {
                                // The parts are joined with no separator added, so each stored
                                // part must already carry its own.
                                photoPath = PhotoEntity.Folder.Drive.DriveName + PhotoEntity.Folder.FolderName + PhotoEntity.FileName + PhotoEntity.Extension;
                            }
                            else
                            {

                                photoPath = string.Empty;
                            }
                        });
                }

                return photoPath;
            }
        }

        /// <summary>
        /// 图片是否已取消，如删除图片
        /// </summary>
        public bool IsCanceled { get; set; }
    }
}
