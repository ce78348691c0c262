namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// Folder paths must exist before detection runs, otherwise FindFacesFromPhotoes returns
    /// without reporting anything.
    /// </summary>
    public class FaceScannerSettings
    {
        /// <summary>
        /// 剪裁图输出目录
        /// </summary>
        public string FaceImageFolderPath { get; set; }

        /// <summary>
        /// fir文件输出目录
        /// </summary>
        public string FaceIdentifyFolderPath { get; set; }

        /// <summary>
        /// 允许生成人脸缩略图的最小图片大小（0～1），1表示等同于剪裁图大小
        /// </summary>
        public double MinEyeDistance { get; set; }

        /// <summary>
        /// 允许生成人脸缩略图的最大图片大小（0～1），1表示等同于剪裁图大小
        /// </summary>
        public double MaxEyeDistance { get; set; }

        /// <summary>
        /// 人脸识别匹配度
        /// </summary>
        public double FaceMatchScore { get; set; }
    }
}
