/*
 * Event data that carries the face item being removed.
 */
using System;
using System.ComponentModel.Composition;
using EvdaZa;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Properties;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    public class DetailCollectionItemRemovingEventArgs : EventArgs
    {
        public FaceItemViewModel RemovingItem { get; set; }
    }
}
