/*
 * Exports the "PhotoExtension" inspector for pictures, whose flags depend on whether the faces
 * browsing view is in face-stack mode. InspectorHelper works out that mode from the main view's
 * current content.
 */
using System.Collections;
using System.ComponentModel.Composition;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Plugins.FaceRecognition.ViewModels;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    #region [PhotoExtensionInspector]
    [ExportItemInfoInspector("PhotoExtension", MediaKind.Picture)]
    public sealed class PhotoExtensionInspector : ItemInfoInspector
    {
        /// <summary>
        /// Both flags return the same check, so in face-stack mode the inspector is both specified
        /// and ignored, and otherwise it is neither.
        /// </summary>
        public override bool IsSpecifiedInspector
        {
            get
            {
                return InspectorHelper.IsFaceStackMode;
            }
        }

        public override bool IsIgnoredInspector
        {
            get
            {
                return InspectorHelper.IsFaceStackMode;
            }
        }

        /// <summary>
        /// Returns true for any non-empty collection without reading the items.
        /// </summary>
        public override bool Inspect(IEnumerable items)
        {
            if (items.IsNullOrEmpty())
            {
                return false;
            }

            return true;
        }
    }
    #endregion [PhotoExtensionInspector]

    public static class InspectorHelper
    {
        #region [Member Field]
        /// <summary>
        /// Resolved once, when InspectorHelper is first used, and null-checked on each read of
        /// IsFaceStackMode.
        /// </summary>
        private static IMainViewModel mainView = CompositionHelper.Default.Container.GetExportedValue<IMainViewModel>();
        #endregion [Member Field]

        #region [Property]

        public static bool IsFaceStackMode
        {
            get
            {
                bool isFaceStackMode = false;

                // The result is false when there is no main view or no current view model. It is
                // also false when the content is not a FacesBrowsingViewModel, or when its mode is
                // not FaceStack.
                if ((mainView != null) && (mainView.CurrentViewModel != null))
                {
                    var faceBrowsingViewModel = mainView.CurrentViewModel.ContentViewModel as FacesBrowsingViewModel;
                    isFaceStackMode = faceBrowsingViewModel is null ? false : faceBrowsingViewModel.FaceItemViewMode == FaceItemViewMode.FaceStack;
                }

                return isFaceStackMode;
            }
        }
        #endregion [Property]
    }
}
