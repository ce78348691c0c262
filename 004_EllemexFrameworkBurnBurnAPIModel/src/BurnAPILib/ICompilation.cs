// Stands in for the native burn engine's interop (BurnAPILib): what every compilation of the engine offers.
namespace BurnAPILib
{
    /// <summary>
    /// Members every engine compilation has: its layout, its size and the burn to a recorder or to an
    /// image file.
    /// </summary>
    public interface ICompilation
    {
        void GetDiscLayout(out int NumSessions, out int NumTracks);
        /// <summary>
        /// The size of the content in sectors.
        /// </summary>
        int GetSize();
        void GetTrackLayout(int TrackIndex, out int SessionIndex, out int TrackStartAddress, out int ReadableTrackLength, out int OverallTrackLength, out BurnAPITrackType TrackType);
        IBurnProgress Burn(IOpticalDevice Recorder, bool Simulate, bool Verify, bool Finalize);
        IBurnProgress BurnToImage(string ImageFileName, bool Finalize);
    }
}
