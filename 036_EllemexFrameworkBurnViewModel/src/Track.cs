/*
 * Stores one track of an inserted disc: its index and type, plus its start and two lengths as
 * PositionOnDisc values built from sector counts.
 */
using System;

namespace Ellemex.Framework.Burn.ViewModel
{
    // Holds information of a track of an inserted ODisc
    public class Track
    {
        PositionOnDisc _readableLength;
        PositionOnDisc _overallLength;
        PositionOnDisc _startSector;
        TrackType _trackType;
        Int32 _trackIndex;

        public Track(Int32 startSector, Int64 readableLengthInSectors, Int64 overallLengthInSectors,
            TrackType type, Int32 trackIndex, Boolean useTimeFormat)
        {
            _trackIndex = trackIndex;
            _trackType = type;

            // Only AudioMode tracks are flagged as audio for the PositionOnDisc values; every
            // other type passes false.
            Boolean isAudio = false;
            if (type == TrackType.AudioMode)
                isAudio = true;

            _readableLength = new PositionOnDisc(useTimeFormat, isAudio) { Sectors = readableLengthInSectors };
            _overallLength = new PositionOnDisc(useTimeFormat, isAudio) { Sectors = overallLengthInSectors };
            // Only the start position gets the extra true argument; all three positions share the
            // same useTimeFormat and audio flag.
            _startSector = new PositionOnDisc(useTimeFormat, isAudio, true) { Sectors = startSector };
        }

        public Int32 TrackIndex
        {
            get
            {
                return _trackIndex;
            }
            private set
            {
                _trackIndex = value;
            }
        }
        public TrackType Type
        {
            get
            {
                return _trackType;
            }
            private set
            {
                _trackType = value;
            }
        }

        /// <summary>
        /// The three positions are created once in the constructor and have no setters, so each
        /// read returns the same instance.
        /// </summary>
        public PositionOnDisc ReadableLength
        {
            get
            {
                return _readableLength;
            }
        }

        public PositionOnDisc OverallLength
        {
            get
            {
                return _overallLength;
            }
        }

        public PositionOnDisc StartSector
        {
            get
            {
                return _startSector;
            }
        }
    }
}
