/*
 * Result of detecting one photo: the photo, the faces found, the faces to change and the face keys
 * to delete.
 */
using System;
using System.Collections.Generic;

namespace Elnolin.Plugin.FaceScannerLib
{
    public class FaceDetectedEventArgs : EventArgs
    {
        public Photo BasePhoto { get; set; }

        /// <summary>
        /// 检测到的人脸集合
        /// </summary>
        public IEnumerable<Face> DetectedFaces { get; set; }

        /// <summary>
        /// 需修改的人脸集合
        /// </summary>
        public IEnumerable<Face> ModifiedFaces { get; set; }

        /// <summary>
        /// 照片删除
        /// </summary>
        public IEnumerable<long> DeletedFaces { get; set; }

        /// <summary>
        /// The forced single-photo task sets this to true before it re-raises the result.
        /// </summary>
        public bool IsForce { get; set; }
    }
}
