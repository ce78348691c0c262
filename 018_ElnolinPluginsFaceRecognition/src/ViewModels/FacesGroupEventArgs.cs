/*
 * Carries a face group and what was done to it; FacesGroupViewModel raises it with Rename after a
 * name change.
 */
using System;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// The face group something happened to, and what.
    /// </summary>
    public class FacesGroupEventArgs : EventArgs
    {
        public FacesGroupEventArgs(FacesGroupViewModel groupItem, FacesGroupAction groupAction)
        {
            this.GroupItem = groupItem;
            this.GroupAction = groupAction;
        }

        public FacesGroupViewModel GroupItem { get; private set; }

        public FacesGroupAction GroupAction { get; private set; }
    }
}
