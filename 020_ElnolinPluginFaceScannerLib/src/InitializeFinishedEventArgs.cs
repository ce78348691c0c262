/*
 * Reports how scanner initialization ended, with an accompanying message.
 */
using System;

using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugin.FaceScannerLib
{
    public class InitializeFinishedEventArgs : EventArgs
    {
        public InitializeResultType ResultType { get; set; }
        public string Message { get; set; }
    }
}
