using System;
using System.ComponentModel.Composition;
using EvdaZa;
using EvdaZa.Commands;
using EvdaZa.Extensions;
using Ellemex.MediaHub.Commands;
using Ellemex.MediaLibrary;
using Ellemex.MediaLibrary.Queries;
using Ellemex.SmmBasics.ViewModels;
using Ellemex.UXUtilities;
using Elnolin.Plugins.FaceRecognition.Properties;
using Elnolin.Plugins.FaceScanner.Model;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// Carries the face item that is about to be removed from a detail collection.
    /// </summary>
    public class DetailCollectionItemRemovingEventArgs : EventArgs
    {
        public FaceItemViewModel RemovingItem { get; set; }
    }
}
