using System;
using System.Collections.Generic;

namespace Ellemex.Recode.Encoding
{
  /// <summary>
  /// Provides information about certain quality-ranges.
  /// Depending on the settings of the encoder there may be some areas
  /// in the bitrate-range of the encoder that behave similar and are to
  /// be assigned a common name.
  /// </summary>
  public static class EncoderQualityRanges
  {
    /// <summary>
    /// Provides range-limits corresponding to certain quality ranges.
    /// </summary>
    /// <param name="video">Vector containing quality tendencies.</param>
    /// <param name="bitrateMin">Minimum bitrate encoder can be set to.</param>
    /// <param name="bitrateMax">Maximum bitrate encoder can be set to.</param>
    /// <returns>A range-definition telling which quality can be expected in which bitrate-ranges.</returns>
    public static Range GetBitrateQualityRanges(EncoderQuality.VideoProperties video, int bitrateMin, int bitrateMax)
    {
      // An encoding missing from EncodingQualityMap returns an empty Range with Min of
      // Int32.MaxValue and Max of Int32.MinValue.
      Range result = new Range();

      EncoderQuality.QualityValues quality;
      if (EncoderQuality.EncodingQualityMap.TryGetValue(video.Encoding, out quality))
      {
        // Both thresholds are clamped into [bitrateMin, bitrateMax]. Each band is added only if it
        // is non-empty, so there can be zero to three bands.
        int lowerRange = Math.Max(bitrateMin, EncoderQuality.GetBitrateForQualityFactor(video, quality.ThresholdLow));
        int upperRange = Math.Min(bitrateMax, EncoderQuality.GetBitrateForQualityFactor(video, quality.ThresholdTooHigh)); 

        if (bitrateMin < lowerRange)
          result.AddSubrange(QualityRange.Low, new Subrange(bitrateMin, lowerRange));

        if (lowerRange < upperRange)
          result.AddSubrange(QualityRange.Good, new Subrange(lowerRange, upperRange));

        if (bitrateMax > upperRange)
          result.AddSubrange(QualityRange.TooHigh, new Subrange(upperRange, bitrateMax));
      }

      return result;
    }

    public enum QualityRange
    {
      Low,
      Good,
      TooHigh
    }

    public class Subrange
    {
      public int Min { get; private set; }
      public int Max { get; private set; }

      public Subrange(int min, int max)
      {
        Min = min;
        Max = max;
      }

      /// <summary>
      /// Both ends count as inside, so neighbouring subranges share their boundary value.
      /// </summary>
      public bool Contains(int val)
      {
        return val >= Min && val <= Max;
      }
    }

    public class Range
    {
      /// <summary>
      /// Adding the same id again replaces the subrange, but Min and Max only ever widen.
      /// </summary>
      public readonly Dictionary<QualityRange, Subrange> Subranges = new Dictionary<QualityRange, Subrange>();

      public int Min { get; private set; }
      public int Max { get; private set; }

      public Range()
      {
        // These starting values make the first AddSubrange set both bounds.
        Min = Int32.MaxValue;
        Max = Int32.MinValue;
      }

      public void AddSubrange(QualityRange id, Subrange range)
      {
        Subranges[id] = range;
        if (range.Min < Min)
          Min = range.Min;
        if (range.Max > Max)
          Max = range.Max;
      }
    }
  }
}
