/*
 * Holds one shared copy of the background face scan's progress for data binding. StartStop sets
 * whether a scan is running. UpdateProgress copies the detected and undetected file counts and the
 * remaining time from a scanner progress event. Each raises PropertyChanged for every property it
 * changed. Nothing here switches threads, so callers must already be on the UI thread.
 */
using System;
using System.ComponentModel;
using Elnolin.Plugin.FaceScannerLib;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// The progress of the background face scan as the views show it (updated on the UI thread).
    /// </summary>
    public sealed class FaceScanProgressViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// This is the only instance, created when the type is first used; the private constructor
        /// stops any other from being made.
        /// </summary>
        private static readonly FaceScanProgressViewModel instance = new FaceScanProgressViewModel();

        private FaceScanProgressViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public static FaceScanProgressViewModel Instance
        {
            get { return instance; }
        }

        public bool IsScanning { get; private set; }

        public long DetectedFileNumber { get; private set; }

        public long UndetectedFileNumber { get; private set; }

        public TimeSpan RemainingTime { get; private set; }

        public void StartStop(bool isStarted)
        {
            this.IsScanning = isStarted;
            this.ReportPropertyChanged("IsScanning");
        }

        public void UpdateProgress(FaceDetectProgressChangedEventArgs e)
        {
            // All three values are set before any notification is raised, so a handler reading one
            // of them already sees the others updated.
            this.DetectedFileNumber = e.DetectedFileNumber;
            this.UndetectedFileNumber = e.UndetectedFileNumber;
            this.RemainingTime = e.RemainingTime;
            this.ReportPropertyChanged("DetectedFileNumber");
            this.ReportPropertyChanged("UndetectedFileNumber");
            this.ReportPropertyChanged("RemainingTime");
        }

        private void ReportPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot cause a null reference.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
