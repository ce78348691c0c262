/*
 * Carries a scan's outcome to OnFinish handlers: the kept paths, the chosen type, the result code,
 * and the adding options passed through from Scan.
 */
using System;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper
{
    public class PathScanFinishedArgs : EventArgs
    {
        public string[] FoundPaths { get; set; }
        public MediaSourceType MediaType { get; set; }
        public FileScanResult ScanResult { get; set; }
        public AddingStrategy AddingStrategy { get; set; }
        public bool DeleteSourceWhenNotNeeded { get; set; }
    }
}
