/*
 * Carries confirmed text together with the keyboard key involved.
 */
using System;
using System.Windows.Input;

namespace Elnolin.Plugins.FaceRecognition.Controls
{
    public class TextConfirmedEventArgs : EventArgs
    {
        public string Text { get; set; }
        public Key InputKey { get; set; }
    }
}
