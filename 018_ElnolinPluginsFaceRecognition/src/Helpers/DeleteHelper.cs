/*
 * Exposes static delete calls for media items and forwards each one to a single shared
 * DeleteHelper instance, whose inherited DeleteHelperBase methods do the deleting.
 */
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using System.Collections.Generic;
using System.Data.Objects;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    public class DeleteHelper : DeleteHelperBase
    {
        /// <summary>
        /// This one instance serves every static call, and each call returns whatever the base
        /// method reports.
        /// </summary>
        private static DeleteHelper instance = new DeleteHelper();

        public static bool DeleteItem(IUIMediaItem mediaItem)
        {
            return instance.DeleteItemInternal(mediaItem);
        }

        public static bool DeleteItems(IEnumerable<IUIMediaItem> items)
        {
            return instance.DeleteItemsInternal(items);
        }
    }
}
