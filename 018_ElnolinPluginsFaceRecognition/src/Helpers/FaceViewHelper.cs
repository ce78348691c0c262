/*
 * Gives the face views one shared instance that holds a view-settings collection named
 * "FacesView", with a default thumbnail size of 100, and the two view identifier strings.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Elnolin.Sdk.Helper;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    public sealed class FaceViewHelper
    {
        public const string ImageVideoFaceView = "Plugin.ImageVideoFaceView";
        public const string ImageVideoFaceGroupView = "Plugin.ImageVideoFaceGroupView";
        /// <summary>
        /// Created once in the static constructor and returned by Instance, so all callers share
        /// the same Settings object.
        /// </summary>
        private static readonly FaceViewHelper instance;

        ViewSettingCollection settings = new ViewSettingCollection("FacesView")
        {
            DefaultThumbnailSize = 100
        };

        static FaceViewHelper()
        {
            instance = new FaceViewHelper();
        }

        public static FaceViewHelper Instance
        {
            get
            {
                return instance;
            }
        }

        public ViewSettingCollection Settings
        {
            get
            {
                return settings;
            }
        }
    }
}
