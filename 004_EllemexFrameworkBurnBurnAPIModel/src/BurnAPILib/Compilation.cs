// Stands in for the native burn engine (BurnAPILib): what its data and image compilations share. The
// content is one session with one data track; burning copies the source files one after another,
// each from a sector boundary, to the image file or to the virtual recorder's disc.
namespace BurnAPILib
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public abstract class Compilation : ICompilation
    {
        internal const int SectorSize = 2048;

        /// <summary>
        /// The files written, in their order on the disc.
        /// </summary>
        internal abstract IList<string> SourceFiles { get; }

        /// <summary>
        /// The label the written disc gets.
        /// </summary>
        internal virtual string Label
        {
            get { return ""; }
        }

        /// <summary>
        /// Why the content can't be read, or NoError; the burn then ends with it.
        /// </summary>
        internal virtual BurnAPILib_BurnError ReadError
        {
            get { return BurnAPILib_BurnError.BurnAPI_NoError; }
        }

        public void GetDiscLayout(out int NumSessions, out int NumTracks)
        {
            NumSessions = 1;
            NumTracks = 1;
        }

        public int GetSize()
        {
            long sectors = 0;
            foreach (string file in SourceFiles)
                sectors += (new FileInfo(file).Length + SectorSize - 1) / SectorSize;
            return (int)sectors;
        }

        public void GetTrackLayout(int TrackIndex, out int SessionIndex, out int TrackStartAddress, out int ReadableTrackLength, out int OverallTrackLength, out BurnAPITrackType TrackType)
        {
            SessionIndex = 1;
            TrackStartAddress = 0;
            ReadableTrackLength = OverallTrackLength = TrackIndex == 0 ? GetSize() : 0;
            TrackType = TrackIndex == 0 ? BurnAPITrackType.BurnAPI_DataMode1 : BurnAPITrackType.BurnAPI_TrackIndexOutOfRange;
        }

        /// <summary>
        /// Only the engine's own recorder is written.
        /// </summary>
        public IBurnProgress Burn(IOpticalDevice Recorder, bool Simulate, bool Verify, bool Finalize)
        {
            VirtualRecorder recorder = Recorder as VirtualRecorder;
            if (recorder == null)
                throw new ArgumentException("The recorder is not a drive of this engine.", "Recorder");
            return recorder.Write(this, Simulate, Finalize);
        }

        public IBurnProgress BurnToImage(string ImageFileName, bool Finalize)
        {
            return new BurnProgress(SourceFiles, ImageFileName, BurnAPILib_BurnPhase.BurnAPI_BurnPhase_Writing, sectors => ReadError, null);
        }
    }
}
