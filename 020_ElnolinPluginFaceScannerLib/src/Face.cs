namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// FaceKey 0 means the face is not stored yet; identification uses this to skip pairs already
    /// matched.
    /// </summary>
    public class Face
    {
        /// <summary>
        /// 主键，为0时表示该人脸尚未加入到数据库中
        /// </summary>
        public long FaceKey { get; set; }

        /// <summary>
        /// 表示一个图像的唯一标识
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 位置信息
        /// </summary>
        public FaceLocation Location { get; set; }
    }
}
