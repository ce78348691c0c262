/*
 * Builds an encoder for a recode profile and pushes the profile's video and audio settings onto
 * it, one property at a time. CreateEncoder picks a DVD or a file encoder under a shared lock.
 * SetEncoderProperties then writes target size, the video settings (only when a video format is
 * known) and, for each enabled source audio stream in index order, the audio settings through
 * SetProfileAudioAttributes. Every write goes through SetValueIfSupported or a best-match helper,
 * and most steps sit in their own empty catch, so a property that throws leaves the others
 * applied. When the encoder refuses the requested audio format or channel layout, the profile
 * attributes are rewritten and a change notification is raised. SetFitToTargetBitrate separately
 * probes the estimated size at both ends of the bitrate range and interpolates a bitrate for a
 * target size in MiB.
 */
using Ellemex.Framework.Toolkit;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.JobManager;
using System;
using System.Linq;

namespace Ellemex.Recode.Encoding
{
  /// <summary>
  /// The static EncoderFactory class creates the encoders and applies the profile settings to them.
  /// </summary>
  public static class EncoderFactory
  {
    /// <summary>
    /// Shared by every CreateEncoder call, so encoders are constructed one at a time across
    /// threads.
    /// </summary>
    private static object _createEncoderLocker = new object();

    /// <summary>
    /// Sets the Attribut value if supported.
    /// </summary>
    public static bool SetAttributeIfSupported(this IEncoderProperty<Int32> encoderProperty, ProfileAttribute<Int32?> attribute)
    {
      // A null ID means the profile leaves this attribute unset; the encoder property is then not
      // touched and false is returned.
      if (attribute.ID != null)
        return encoderProperty.SetValueIfSupported((Int32)attribute.ID);
      return false;
    }

    /// <summary>
    /// Sets the Attribut value if supported.
    /// </summary>
    public static bool SetAttributeIfSupported(this IEncoderProperty<Double> encoderProperty, ProfileAttribute<Double?> attribute)
    {
      if (attribute.ID != null)
        return encoderProperty.SetValueIfSupported((Double)attribute.ID);
      return false;
    }

    /// <summary>
    /// Chooses PttDvdEncoder when the profile's video format is Mpeg2LibRecode, otherwise
    /// PttFileEncoder sized for audioStreamCount audio streams.
    /// </summary>
    public static IEncoder CreateEncoder(RecodeBaseProfile baseProfile, int audioStreamCount = 1)
    {
      lock (_createEncoderLocker)
      {
        PttEncoder encoder = null;
        if (baseProfile.VideoFormatID.ID == VideoEncoding.Mpeg2LibRecode)
        {
          encoder = new PttDvdEncoder(baseProfile);
        }
        else
        {
          encoder = new PttFileEncoder(baseProfile, audioStreamCount);
        }

        // An encoder whose Profile is null yields null, so callers must check the result.
        if (encoder != null && encoder.Profile != null)
        {
          return encoder;
        }
        return null;
      }
    }

    /// <summary>
    /// The passthrough decision is made after the format step, so it follows the encoder's actual
    /// format whenever the profile was rewritten.
    /// </summary>
    static void SetAudioEncoding(this IAudioEncoder audioEncoder, ProfileAudioAttributes audioAttributes, IAudioStream audioStream)
    {
      IEncoderProperty<AudioEncoding> encoding;

      try
      {
        encoding = audioEncoder.Encoding;
        if (!encoding.SetValueIfSupported(audioAttributes.AudioFormatID.ID))
        {
          // update the profile if the encoding value can't be set / return value doesn't mean supported due to auto-mode
          audioAttributes.AudioFormatID.ID = encoding.Value;
          // Raising the change keeps bound views in step with the format the encoder kept.
          audioAttributes.OnPropertyChanged("AudioFormatID");
        }
      }
      catch (Exception)
      {
      }

      // pass through only if specified only
      bool passThroughEnabled = ProfileExtensions.PassThroughFormats.Contains(audioAttributes.AudioFormatID.ID);
      // Passthrough is switched on only when the format, possibly just rewritten, is listed in
      // PassThroughFormats, and is switched off for every other format.
      try
      {
        audioEncoder.Passthrough.SetValueIfSupported(passThroughEnabled);
      }
      catch (Exception)
      {
      }

    }


    /// <summary>
    /// Resolves KeepOriginal to the source layout, lowers requests above the source channel count
    /// so audio is not upmixed, then sets the encoder, falling back to the nearest listed value.
    /// </summary>
    static void SetAudioChannels(this IAudioEncoder audioEncoder, ProfileAudioAttributes audioAttributes, IAudioStream audioStream)
    {
      try
      {
        AudioChannel requestedChannelID = audioAttributes.AudioChannelID.ID;
        // change to desired channels in case of stereo or 5.1 audio streams
        if (audioStream != null)
        {
          // KeepOriginal resolves only when the source's Channels equals the integer value of
          // mono, stereo, 5.1 or 8; any other count leaves KeepOriginal as the request.
          if (requestedChannelID == AudioChannel.KeepOriginal)
          {
            if (audioStream.Channels == (int)AudioChannel.Channel_Mono)
            {
              requestedChannelID = AudioChannel.Channel_Mono;
            }
            else if (audioStream.Channels == (int)AudioChannel.Channel_Stereo)
            {
              requestedChannelID = AudioChannel.Channel_Stereo;
            }
            else if (audioStream.Channels == (int)AudioChannel.Channel_5_1)
            {
              requestedChannelID = AudioChannel.Channel_5_1;
            }
            else if (audioStream.Channels == (int)AudioChannel.Channel_8)
            {
              requestedChannelID = AudioChannel.Channel_8;
            }
          }

          // With a stereo source and a 5.1 request, the request drops to stereo; a source whose
          // count matches none of these layouts keeps the larger request.
          if (audioStream.Channels < (int)requestedChannelID)
          {
            // do not upsample AC3
            if (audioStream.Channels == (int)AudioChannel.Channel_5_1)
            {
              requestedChannelID = AudioChannel.Channel_5_1;
            }

            if (audioStream.Channels == (int)AudioChannel.Channel_Stereo)
            {
              requestedChannelID = AudioChannel.Channel_Stereo;
            }
            else if (audioStream.Channels == (int)AudioChannel.Channel_Mono)
            {
              requestedChannelID = AudioChannel.Channel_Mono;
            }
          }
        }

        var ch = audioEncoder.Channels;
        if (!ch.SetValueIfSupported(requestedChannelID))
        {
          // Only List restrictions get a fallback; under other restrictions a refused value leaves
          // the encoder's channels unchanged.
          if (ch.Restriction == PropertyRestriction.List)
          {
            AudioChannel bestMatch = AudioChannel.Channel_Mono;
            // Walks the values in the order given, keeping the last one not above the request; at
            // the first one above it picks the nearer, ties going to the higher. With values 2 and
            // 6 and a request of 5, 6-5=1 is not greater than 5-2=3, so 6 is chosen.
            foreach (AudioChannel supportedChannels in ch.SupportedValues)
            {
              if (supportedChannels > requestedChannelID)
              {
                bestMatch = (supportedChannels - requestedChannelID) > (requestedChannelID - bestMatch) ? bestMatch : supportedChannels;
                break;
              }
              else
                bestMatch = supportedChannels;
            }
            // The result is ignored; the encoder keeps its previous value if this also fails.
            ch.SetValueIfSupported(bestMatch);
          }
        }

        // Synchronize profile settings with encoder settings if they are different.
        if (audioAttributes.AudioChannelID.ID != AudioChannel.KeepOriginal && requestedChannelID != audioAttributes.AudioChannelID.ID)
        {
          // Stores the resolved or source-limited request, not bestMatch, so the profile can
          // differ from a fallback value the encoder took.
          audioAttributes.AudioChannelID.ID = requestedChannelID;
          audioAttributes.OnPropertyChanged("AudioChannelID");
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Order matters: the passthrough codec is validated first, and the encoding step may rewrite
    /// the profile's format before bitrate mode, channels, sample rate, bitrate, quality,
    /// compression and bits per sample are applied, each guarded separately.
    /// </summary>
    public static void SetProfileAudioAttributes(this IAudioEncoder audioEncoder, RecodeBaseProfile masterProfile, ProfileAudioAttributes audioAttributes, IAudioStream audioStream)
    {
      ProfileExtensions.ValidateAudioPassthroughCodec(audioEncoder, masterProfile, audioAttributes, audioStream);
      SetAudioEncoding(audioEncoder, audioAttributes, audioStream);

      // Bitratemodes mapping
      try
      {
        audioEncoder.BitrateMode.SetValueIfSupported(audioAttributes.AudioBitRateModeID.ID);
      }
      catch (Exception)
      { }

      SetAudioChannels(audioEncoder, audioAttributes, audioStream);

      try
      {
        var desiredAudioSamplingRate = audioAttributes.AudioSamplingRateID.ID;

        // select same sampling rate as on source if AUTO is selected
        int sampleRateValue = (desiredAudioSamplingRate == AudioSamplingRate.KeepOriginal && audioStream != null) ? audioStream.SampleRate : (int)desiredAudioSamplingRate;

        // KeepOriginal with a known source uses the source's rate; otherwise the enum's integer
        // value. The helper then snaps this to the nearest rate the encoder accepts.
        audioEncoder.SampleRate.SetBestMatchingSupportedValue(sampleRateValue);

      }
      catch (Exception)
      { }

      // bitrate mapping
      try
      {
        var desiredBitRate = audioAttributes.AudioBitRateID.ID;

        // KeepOriginal takes the source stream's bitrate; any other value uses the enum's integer
        // value.
        int bitRateValue = desiredBitRate == AudioBitRate.KeepOriginal ? audioStream.BitRate : (int)desiredBitRate;
        audioEncoder.Bitrate.SetBestMatchingSupportedValue(bitRateValue);

      }
      catch (Exception)
      { }

      // quality mapping
      try
      {
        // The profile keeps quality and compression in thousandths, so 750 becomes 0.75.
        audioEncoder.Quality.SetValueIfSupported(audioAttributes.AudioQuality / 1000.0);
      }
      catch (Exception)
      { }

      // compression mapping
      try
      {
        audioEncoder.Compression.SetValueIfSupported(audioAttributes.CompressionLevel / 1000.0);
      }
      catch (Exception)
      { }

      // bitspersample mapping
      int correctedBitsPerSample = 16;
      // A missing, zero or negative bit depth falls back to 16 before snapping to a supported
      // value.
      if (audioAttributes.BitsPerSample.ID.HasValue && audioAttributes.BitsPerSample.ID.Value > 0)
        correctedBitsPerSample = audioAttributes.BitsPerSample.ID.Value;
      try
      {
        audioEncoder.BitsPerSample.SetBestMatchingSupportedValue(correctedBitsPerSample);
      }
      catch (Exception)
      { }
    }

    public static void SetEncodingPass(this IEncoder encoder, EncodingPassValues value)
    {
      try
      {
        encoder.Video.EncodingPass.SetValueIfSupported(value);
      }
      catch (Exception)
      {
      }
    }

    public static void SetVideoFormat(this IEncoder encoder, VideoEncoding value)
    {
      try
      {
        encoder.Video.Encoding.SetValueIfSupported(value);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Non-VBR modes set a quality value for SetQuality, a preset quality factor for other presets,
    /// and nothing here for FitToTarget. VBR maps the preset to a quality value instead.
    /// </summary>
    public static void SetVideoBitrate(this IEncoder encoder, RecodeBaseProfile profile)
    {
      try
      {
        if (profile.VideoBitRateModeID.ID != BitrateMode.VBR)
        {
          if (profile.OutputSizeTypeID.ID == OutputSizeTypes.SetQuality)
          {
            encoder.SetQualityValue(profile.VideoQuality);
          }
          else if (profile.OutputSizeTypeID.ID != OutputSizeTypes.FitToTarget)
          {
            var qualityFactor = EncoderQuality.GetQualityFactorForQualityPreset(profile.VideoFormatID.ID, profile.OutputSizeTypeID.ID);
            encoder.SetQualityFactor(qualityFactor);
          }

          // (re)set the encoding precision after all other bitrate related profile changes were passed to the engine (media item)
          encoder.Video.Quality.SetAttributeIfSupported(profile.EncodingPrecisionID);
        }
        else
        {
          double VBRqualityValue = 0.0;
          if (profile.OutputSizeTypeID.ID == OutputSizeTypes.SetQuality)
          {
            VBRqualityValue = profile.VBRVideoQuality;
          }
          else
          {
            // Presets not listed, FitToTarget included, use the Good value.
            switch (profile.OutputSizeTypeID.ID)
            {
              case OutputSizeTypes.Low:
                VBRqualityValue = EncoderQuality.EncodingVBRQualityMap[EncoderQuality.QualityFactor.Low]; break;
              case OutputSizeTypes.Moderate:
                VBRqualityValue = EncoderQuality.EncodingVBRQualityMap[EncoderQuality.QualityFactor.Moderate]; break;
              case OutputSizeTypes.Good:
                VBRqualityValue = EncoderQuality.EncodingVBRQualityMap[EncoderQuality.QualityFactor.Good]; break;
              case OutputSizeTypes.VeryGood:
                VBRqualityValue = EncoderQuality.EncodingVBRQualityMap[EncoderQuality.QualityFactor.VeryGood]; break;
              default:
                VBRqualityValue = EncoderQuality.EncodingVBRQualityMap[EncoderQuality.QualityFactor.Good]; break;
            }
          }

          encoder.Video.Quality.SetValueIfSupported(VBRqualityValue);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Side effect: every encoder in the container is left at this bitrate. The estimated
    /// compressed size is returned in whole MiB, so 157286400 bytes gives 150.
    /// </summary>
    private static int GetSizeAtSelectedBitrate(EncoderContainer encoderContainer, int bitrate, IMediaSource mediaSource)
    {
      foreach (var encoder in encoderContainer.Encoders)
        encoder.Video.Bitrate.SetValueIfSupported(bitrate);

      mediaSource.UpdateEstimatedSize();

      if (mediaSource is PttFileMediaSource)
        return (int)((mediaSource as PttFileMediaSource).CompressedSize / 1024 / 1024);

      return (int)((mediaSource as ICompressableItem).CompressedSize / 1024 / 1024);
    }

    /// <summary>
    /// targetSize is in MiB, the same unit GetSizeAtSelectedBitrate returns. The range comes from
    /// the container's Default encoder, and nothing changes when its bitrate is unsupported or has
    /// no range.
    /// </summary>
    public static void SetFitToTargetBitrate(this EncoderContainer encoderContainer, int targetSize, IMediaSource mediaSource)
    {
      var encoderProperty = encoderContainer.Default.Video.Bitrate;

      if (!encoderProperty.IsSupported)
        return;

      if (encoderProperty.SupportedRange == null)
        return;

      int lowerBitrate = encoderProperty.SupportedRange.Min;
      int upperBitrate = encoderProperty.SupportedRange.Max;
      int lowerSize = 0;
      int upperSize = 0;

      // Each probe re-estimates the whole source; after the second one the encoders sit at the
      // maximum bitrate until the final write below.
      lowerSize = GetSizeAtSelectedBitrate(encoderContainer, lowerBitrate, mediaSource);
      upperSize = GetSizeAtSelectedBitrate(encoderContainer, upperBitrate, mediaSource);

      // correct targetsize in case its out of caculated supported range because of problems in size estimation on source side
      if (targetSize < lowerSize)
        targetSize = lowerSize;

      if (targetSize > upperSize)
        targetSize = upperSize;

      // calculate a new bitrate based on interpolation between lowerBitrate and lowerSize and upperbitrate and upperSize
      int step = encoderProperty.SupportedRange.Step;
      // Linear interpolation. With bitrates 1000 to 9000, sizes 100 to 500 MiB and a target of
      // 300, the bitrate is 200/400*8000+1000=5000. A step of 64 gives (5000+32)/64*64=4992, the
      // nearest multiple of the step.
      int bitrate = (int)((double)(targetSize - lowerSize) / (double)(upperSize - lowerSize) * (upperBitrate - lowerBitrate)) + lowerBitrate;
      if (step > 0)
        bitrate = ((bitrate + (step / 2)) / step) * step;

      // The interpolated bitrate goes to every encoder, not only Default.
      foreach (var encoder in encoderContainer.Encoders)
        encoder.Video.Bitrate.SetValueIfSupported(bitrate);
    }

    /// <summary>
    /// Helper function (extension method) used to set all encoder properties on basis the provided profile.
    /// </summary>
    /// <param name="encoder">IEncoder instance.</param>
    /// <param name="profile">User profile instance.</param>
    public static void SetEncoderProperties(this IEncoder encoder, RecodeBaseProfile profile, IStreamContainer mediaItem)
    {
      // The target size is converted from MiB to bytes, so 700 becomes 734003200; other modes
      // write 0. Anything the inner catches miss ends the whole method silently.
      try
      {
        // when requested to fit the target size ,set the target size to be used by the fit to target size algorithm
        if (profile.OutputSizeTypeID.ID == OutputSizeTypes.FitToTarget)
        {
          encoder.TargetSize.SetValueIfSupported(profile.OutputFitToTargetSizeID.NumValue * 1024L * 1024L);
        }
        else
        {
          encoder.TargetSize.SetValueIfSupported(0L);
        }

        // set the encoding settings 
        if (profile.VideoFormatID.ID != VideoEncoding.Unknown)
        {
          // Take the first video input stream in the media item 
          var videoInputStreamSetting = mediaItem.Descendants().Where(a => a is IVideoStream).Select(a => a as IVideoStream).FirstOrDefault();
          // videotarget should also be configured relative to encoder properties (video encoder, # of passes).  
          encoder.SetVideoFormat(profile.VideoFormatID.ID);

          try
          {
            // KeepOriginal uses the first video stream found in the media item when one exists;
            // otherwise NumValue is read in thousandths, so 29970 gives 29.97.
            double frameRate = profile.FrameRateID.ID == FrameRate.KeepOriginal && videoInputStreamSetting != null ?
              videoInputStreamSetting.FrameRate : profile.FrameRateID.NumValue / 1000.0;

            encoder.Video.Framerate.SetBestMatchingSupportedValue(frameRate);
          }
          catch (Exception)
          {
          }

          try
          {
            // select the resolution according to aspect ratio corrections in MediaAttributes
            ResolutionHelper.SetCorrectedResolution(encoder, profile, videoInputStreamSetting);
          }
          catch (Exception)
          {
          }

          try
          {
            encoder.Video.BitrateMode.SetValueIfSupported(profile.VideoBitRateModeID.ID);
          }
          catch (Exception)
          {
          }
          // Runs after the encoder's bitrate mode is written, although its branch is chosen from
          // the profile's mode.
          encoder.SetVideoBitrate(profile);

          try
          {
            encoder.Video.AspectRatio.SetValueIfSupported(profile.AspectRatioID.ID);
          }
          catch (Exception)
          {
          }
          encoder.SetEncodingPass(profile.EncodingMethodID.ID);

          // V4 Workaround: TCEngine acts funny when configured with Auto_Detect: 
          // It always reports 'disabled'. Therefore we will take the scantype from videoInputStreamSetting which is reliable.
          try
          {
            // Automatic with an interlaced source sets deinterlacing Automatic and a progressive
            // signal. With a progressive or unknown source, only an interlaced signal type is
            // written and deinterlacing is left as it is.
            if (profile.DeinterlaceID.ID == Deinterlacing.Automatic)
            {
              if (videoInputStreamSetting != null && videoInputStreamSetting.ScanType == VideoScanType.Interlaced)
              {
                encoder.Video.Deinterlacing.SetValueIfSupported(Deinterlacing.Automatic);
                encoder.Video.SignalType.SetValueIfSupported(VideoSignalType.Progressive);
              }
              else
              {
                encoder.Video.SignalType.SetValueIfSupported(VideoSignalType.Interlaced);
              }
            }
            else if (profile.DeinterlaceID.ID == Deinterlacing.None)
            {
              encoder.Video.SignalType.SetValueIfSupported(VideoSignalType.Interlaced);
            }
            else
            {
              encoder.Video.Deinterlacing.SetValueIfSupported(profile.DeinterlaceID.ID);
              encoder.Video.SignalType.SetValueIfSupported(VideoSignalType.Progressive);
            }
          }
          catch (Exception)
          {
          }

          try
          {
            encoder.Video.ResizingMethod.SetValueIfSupported(profile.ResizingMethodID.ID);
          }
          catch (Exception)
          {
          }

          // Only this exact encoder type gets the advanced video attributes. All sixteen share one
          // try, so the first one that throws skips the rest.
          if (encoder.EncoderType == "NMT.ProfileType.EllemexDigital.Generic..{3A1C53C4-A946-4218-939F-B744F03318F3}")
          {
            try
            {
              encoder.Video.MaxKeyframeInterval.SetAttributeIfSupported(profile.MaxKeyframeInterval);
              encoder.Video.MaxReferenceFrames.SetAttributeIfSupported(profile.MaxReferenceFrames);
              encoder.Video.UMotionVectors.SetAttributeIfSupported(profile.UMotionVectors);
              encoder.Video.Deblocking.SetAttributeIfSupported(profile.Deblocking);
              encoder.Video.DeblockingStrength.SetAttributeIfSupported(profile.DeblockingStrength);
              encoder.Video.FourMotionVectorsPM.SetAttributeIfSupported(profile.FourMotionVectorsPM);
              encoder.Video.BidirectPrediction.SetAttributeIfSupported(profile.BidirectPrediction);
              encoder.Video.MaxConsBFrames.SetAttributeIfSupported(profile.MaxConsBFrames);
              encoder.Video.Cabac.SetAttributeIfSupported(profile.Cabac);
              encoder.Video.WPrediction.SetAttributeIfSupported(profile.WPrediction);
              encoder.Video.InterlacedEnc.SetAttributeIfSupported(profile.InterlacedEnc);
              encoder.Video.QuaterPixelPrecision.SetAttributeIfSupported(profile.QuaterPixelPrecision);
              encoder.Video.GMotionCompensation.SetAttributeIfSupported(profile.GMotionCompensation);
              encoder.Video.Transform8x8.SetAttributeIfSupported(profile.Transform8x8);
              encoder.Video.PictureLevel.SetAttributeIfSupported(profile.PictureLevel);
              encoder.Video.MacroblockLevel.SetAttributeIfSupported(profile.MacroblockLevel);
            }
            catch (Exception)
            {
            }
          }
        }

        // Output audio target n receives the n-th enabled source stream, ordered by Index.
        var audioStreams =
          mediaItem.Descendants().Where(a => a is IAudioStream && a.Enabled).OrderBy(a => a.Index).Select(a => a as IAudioStream);


        // Apply audio settings in target order
        var masterProfile = profile.GetMasterProfile();
        int outputStream = 0;
        foreach (var audioStreamItem in audioStreams)
        {
          // The index advances for every stream, so a stream without profile attributes or without
          // a target still uses up its output slot.
          var encoderAudioTarget = encoder.Audio(outputStream++);
          var audioStreamWithProfile = audioStreamItem as IAudioStreamWithProfile;
          var audioStreamAttributes = audioStreamWithProfile != null ? audioStreamWithProfile.AudioAttributes : null;


          if (encoderAudioTarget != null && audioStreamAttributes != null)
          {
            encoderAudioTarget.SetProfileAudioAttributes(masterProfile, audioStreamAttributes, audioStreamItem);
          }
        }
        // output Encsettings.
        Logger.Debug("Accepted encoder settings:\n" + encoder.DumpSettings());
      }
      catch (Exception)
      {
      }

    }
  }
}
