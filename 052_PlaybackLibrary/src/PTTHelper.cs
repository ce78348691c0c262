/*
 * Provides extension methods on NMPCAdvancedMediaPlaybackClass that configure and query playback
 * through COM interfaces. Each method first obtains an interface by the IID in the GuidAttribute
 * of its interop type, using one of three request routes (setup, runtime control or settings). It
 * wraps that interface in an AutoComPtr, calls one or a few of its members, and disposes the
 * wrapper at the end of a using block. Most query methods rethrow exceptions that are not COM
 * exceptions and turn COM failures into a fallback value such as false, -1, an empty string, null
 * or an empty list. Most setters let every exception propagate. The class holds no fields, so no
 * state carries over between calls, and each call requests its interface again.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Media;
using NMPlaybackComponentLib;
using Ellemex.Framework.Toolkit;

namespace PlaybackLibrary
{
    internal static class PTTHelper
    {
        /// <summary>
        /// Reads the GuidAttribute of T and uses its value as the IID for the setup request. The
        /// returned object is converted with `as T`, so an object that is not a T becomes null, and
        /// an InvalidCastException from the call is swallowed and also leaves null. A wrapper is
        /// returned in every case, so callers get an AutoComPtr whose Ptr may be null. T must carry
        /// a GuidAttribute, as imported COM interfaces do.
        /// </summary>
        public static AutoComPtr<T> RequestSetupInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback) where T : class
        {
            if (mediaPlayback == null)
            {
                throw new System.ArgumentNullException("mediaPlayback");
            }

            var guidAttr = (GuidAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
            var refiid = new Guid(guidAttr.Value);

            var result = default(T);
            try
            {
                result = mediaPlayback.RequestSetupInterface(refiid) as T;
            }
            catch (InvalidCastException)
            {
            }

            return new AutoComPtr<T>(result);
        }

        /// <summary>
        /// Works like RequestSetupInterface but first asks IsInterfaceSupported with the same IID.
        /// For an unsupported interface, RequestRuntimeControlInterface is never called and the
        /// wrapper holds null. Almost every runtime query below goes through this method.
        /// </summary>
        public static AutoComPtr<T> RequestRuntimeControlInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback) where T : class
        {
            if (mediaPlayback == null)
            {
                throw new System.ArgumentNullException("mediaPlayback");
            }

            var guidAttr = (GuidAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
            var refiid = new Guid(guidAttr.Value);

            var result = default(T);
            try
            {
                // Checking support first keeps an unsupported IID away from the request call. The
                // result is the same null as in a failed cast, without relying on the player to
                // report the problem some other way.
                if (mediaPlayback.IsInterfaceSupported(refiid))
                {
                    result = mediaPlayback.RequestRuntimeControlInterface(refiid) as T;
                }
            }
            catch (InvalidCastException)
            {
            }

            return new AutoComPtr<T>(result);
        }

        /// <summary>
        /// Uses the settings route with the same IID lookup, `as T` conversion and
        /// InvalidCastException handling as the setup route, and does no support check first. Every
        /// settings setter in this class depends on it.
        /// </summary>
        internal static AutoComPtr<T> RequestSettingsInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback) where T : class
        {
            if (mediaPlayback == null)
            {
                throw new System.ArgumentNullException("mediaPlayback");
            }

            var guidAttr = (GuidAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
            var refiid = new Guid(guidAttr.Value);

            var result = default(T);
            try
            {
                result = mediaPlayback.RequestSettingsInterface(refiid) as T;
            }
            catch (InvalidCastException)
            {
            }

            return new AutoComPtr<T>(result);
        }

        /// <summary>
        /// Turns a MediaDiscType into the player's disc type and builds a generic disc source for
        /// the URI. Any value not named in the switch keeps the initial DVD-video disc type. For
        /// example, a MediaDiscType outside these six cases produces a DVD-video source.
        /// </summary>
        internal static INMPCMediaSource GetMediaSource(Uri uri, MediaDiscType sourceType)
        {
            NMPC_DISC_TYPE discType = NMPC_DISC_TYPE.NMPC_DISC_TYPE_DVD_VIDEO;
            switch (sourceType)
            {
                case MediaDiscType.DvdVideo:
                    discType = NMPC_DISC_TYPE.NMPC_DISC_TYPE_DVD_VIDEO;
                    break;
                case MediaDiscType.DvdAudio:
                    discType = NMPC_DISC_TYPE.NMPC_DISC_TYPE_DVD_AUDIO;
                    break;
                case MediaDiscType.VCD:
                    discType = NMPC_DISC_TYPE.NMPC_DISC_TYPE_VCD;
                    break;
                case MediaDiscType.SVCD:
                    discType = NMPC_DISC_TYPE.NMPC_DISC_TYPE_SVCD;
                    break;
                case MediaDiscType.BDAV:
                    discType = NMPC_DISC_TYPE.NMPC_DISC_TYPE_BDAV;
                    break;
                case MediaDiscType.AVCREC:
                    discType = NMPC_DISC_TYPE.NMPC_DISC_TYPE_BDAV_AVCREC;
                    break;
            }

            // Only the factory is held in a using block. The source it creates is returned bare
            // and outlives the factory, so the caller owns it.
            using (var sourceFactory=new AutoComPtr<NMPCMediaSourceFactory>(new NMPCMediaSourceFactoryClass()))
            {
                var var = sourceFactory.Ptr.CreateGenericMediaSource();
                // The generic source is cast to INMPCGenericDiscSource because disc type and URI
                // can be set only through that interface. The object returned is the original
                // `var`, already configured.
                var genSource = var as INMPCGenericDiscSource;
                genSource.SetDiscType(discType);
                genSource.SetDiscUri(uri.LocalPath);
                return var;
            }
        }

        /// <summary>
        /// RenderingTargetType.None is rejected with NotImplementedException. Every other target
        /// type takes the same path: the target is built from the window handle alone, and
        /// targetType plays no further part. The factory is disposed after use, while the returned
        /// target is left to the caller.
        /// </summary>
        internal static INMPCMediaTarget GetMediaTarget(RenderingTargetType targetType, IntPtr WindowHandle)
        {
            if(targetType ==RenderingTargetType.None)
            {
                throw new System.NotImplementedException();
            }
            using (var targetFactory=new AutoComPtr<NMPCMediaTargetFactoryClass>(new NMPCMediaTargetFactoryClass()))
            {
                return targetFactory.Ptr.CreateMediaTargetByWindowHandle(WindowHandle);
            }
        }

        /// <summary>
        /// Gets the element-selection provider, then the selection for the given elementType
        /// string, and asks whether index `number` can be selected. Both wrappers are disposed in
        /// reverse order when the block ends. A COM failure anywhere, including a missing
        /// interface, yields false.
        /// </summary>
        public static bool CanSelectElement(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string elementType, int number)
        {
            try
            {
                using (var rtElemSelectionProvider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                using (var elemSelection = new AutoComPtr<INMPCRTElementSelection>(rtElemSelectionProvider.Ptr.GetElementSelection(elementType)))
                {
                    return elemSelection.Ptr.CanSelectElement(number);
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }

        }

        /// <summary>
        /// Checks CanSelectElement before SelectElement, so an index that cannot be selected
        /// returns false without a selection attempt. True means the select call completed without
        /// a COM error.
        /// </summary>
        public static bool SelectElement(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string elementType, int number)
        {
            try
            {
                using (var rtElemSelectionProvider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                using (var elemSelection = new AutoComPtr<INMPCRTElementSelection>(rtElemSelectionProvider.Ptr.GetElementSelection(elementType)))
                {
                    if (elemSelection.Ptr.CanSelectElement(number))
                    {
                        elemSelection.Ptr.SelectElement(number);
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the selection's current element index. A COM failure returns -1, so callers
        /// cannot tell it apart from a selection that itself reports -1.
        /// </summary>
        public static int CurrentElementIndex(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string elementType)
        {
            try
            {
                using (var rtElemSelectionProvider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                using (var elemSelection = new AutoComPtr<INMPCRTElementSelection>(rtElemSelectionProvider.Ptr.GetElementSelection(elementType)))
                {
                    return elemSelection.Ptr.GetCurrentElement();
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return -1;
            }
        }

        /// <summary>
        /// Reads the mode count once and then fetches each mode by index from 0 to count-1. If a
        /// COM error occurs partway through, the modes gathered so far are dropped, because the
        /// catch returns a fresh empty list. A count of zero or less also gives an empty list.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> GetRenderingModes(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var rtControlInterface = mediaPlayback.RequestRuntimeControlInterface<INMPCRTRenderingModeControl>())
                {
                    var modes = new System.Collections.Generic.List<string>();
                    var count = rtControlInterface.Ptr.GetRenderingModeCount();
                    for (int i = 0; i < count; i++)
                    {
                        modes.Add(rtControlInterface.Ptr.GetRenderingModeByIndex(i));
                    }
                    return modes;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return new System.Collections.Generic.List<string>();
            }
        }

        /// <summary>
        /// Passes the mode string along with a boxed double 1.0 as the mode parameter. There is no
        /// catch, so COM errors reach the caller.
        /// </summary>
        public static void SetCurrentRenderingMode(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string mode)
        {
            using (var rtControlInterface = mediaPlayback.RequestRuntimeControlInterface<INMPCRTRenderingModeControl>())
            {
                // The parameter is typed as object because the interop signature takes a variant.
                // Boxing the literal gives a double value rather than an integer.
                object param = 1.0;
                rtControlInterface.Ptr.SetCurrentRenderingMode(mode, param);
            }
        }


        /// <summary>
        /// Reads both the mode and its parameter but returns only the mode string. On a COM failure
        /// it returns a fixed stretch-mode identifier, so callers always get a non-empty mode name.
        /// </summary>
        public static string GetCurrentMode(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var rtControlInterface = mediaPlayback.RequestRuntimeControlInterface<INMPCRTRenderingModeControl>())
                {
                    string mode;
                    object param;
                    rtControlInterface.Ptr.GetCurrentRenderingMode(out mode, out param);
                    return mode;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}";
            }
        }

        /// <summary>
        /// Writes the non-linear stretch flag through the smart-resize settings. When the flag is
        /// turned off, it also switches the rendering mode to a fixed free-mode identifier, using
        /// the runtime interface while the settings wrapper is still open. Turning the flag on
        /// leaves the current rendering mode alone.
        /// </summary>
        public static void UseNonLinearStretch(this NMPCAdvancedMediaPlaybackClass mediaPlayback, Boolean isNonLinearStretch)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                setupInterface.Ptr.UseNonLinearStretching = isNonLinearStretch;
                if (!isNonLinearStretch)
                {
                    SetCurrentRenderingMode(mediaPlayback, "NMPC.RenderingMode.Free..{D43F5B11-8F6F-4bd5-B67F-947594732211}");
                }
            }
        }

        /// <summary>
        /// Maps `enabled` straight onto the smart-colour auto-enhancement flag. Exceptions
        /// propagate.
        /// </summary>
        public static void SetSmartColor(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSASmartColor>())
            {
                setupInterface.Ptr.UseAutoEnhancement = enabled;
            }
        }

        /// <summary>
        /// When enabled, sets the sharpen strength to half of the interface's own maximum, and when
        /// disabled, to its minimum. For example, a maximum of 1.0 gives a strength of 0.5. Both
        /// bounds are read from the interface on every call rather than being fixed here.
        /// </summary>
        public static void SetSmartSharpen(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSASmartSharpen>())
            {
                setupInterface.Ptr.SmartSharpenStrength = enabled ? (setupInterface.Ptr.SmartSharpenStrength_Max / 2.0d) : (setupInterface.Ptr.SmartSharpenStrength_Min);
            }
        }

        /// <summary>
        /// Writes the plugin flag only when it is currently off, so an already enabled plugin is
        /// left untouched. The result is true whenever the block completes. Any exception,
        /// including a COM one, propagates instead of producing false.
        /// </summary>
        public static bool TryEnableSmartSharpen(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            bool success = false;
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSASmartSharpen>())
            {
                if (!setupInterface.Ptr.EnableSmartSharpenPlugin)
                {
                    setupInterface.Ptr.EnableSmartSharpenPlugin = true;
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Same pattern as TryEnableSmartSharpen, applied to the smart-colour plugin flag. A write
        /// happens only when the flag reads false.
        /// </summary>
        public static bool TryEnableSmartColor(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            bool success = false;
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSASmartColor>())
            {
                if (!setupInterface.Ptr.EnableSmartColorPlugin)
                {
                    setupInterface.Ptr.EnableSmartColorPlugin = true;
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Chooses the interpolate or the none conversion method from `enabled`.
        /// MatchFramerateToRefreshrate is set to true only when enabling. Disabling leaves that
        /// flag as it was.
        /// </summary>
        public static bool TrySetFrameRateOptimization(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            bool success = false;
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSAForcedFramerate>())
            {
                setupInterface.Ptr.FramerateConversionMethod = enabled ? "NMPC.Settings.Value.Framerate.Conversion.Method.Interpolate..{E9ABC976-E982-4064-ABBA-6ACC838F1362}" : "NMPC.Settings.Value.Framerate.Conversion.Method.None..{4AFD8896-F5EC-4006-9661-6F63FC5EBF3B}";
                if (enabled)
                {
                    setupInterface.Ptr.MatchFramerateToRefreshrate = true;
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Writes languageId unchanged as the default DVD audio language. The id is not validated
        /// here, so its meaning is whatever the settings interface expects.
        /// </summary>
        public static void SetDefaultAudioLanguage(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int languageId)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSADefaultDVDLanguages>())
            {
                setupInterface.Ptr.DefaultAudioLanguage = languageId;
            }
        }

        /// <summary>
        /// Same settings interface as the audio language. Only the subtitle default is written, and
        /// the other two defaults are left as they are.
        /// </summary>
        public static void SetDefaultSubtitleLanguage(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int languageId)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSADefaultDVDLanguages>())
            {
                setupInterface.Ptr.DefaultSubtitleLanguage = languageId;
            }
        }
        /// <summary>
        /// Writes only the menu language default, passing languageId through unchanged.
        /// </summary>
        public static void SetDefaultMenuLanguage(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int languageId)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSADefaultDVDLanguages>())
            {
                setupInterface.Ptr.DefaultMenuLanguage = languageId;
            }
        }

        /// <summary>
        /// Enables the smart-resize plugin only when it reads as off, which avoids a redundant
        /// write. Exceptions propagate.
        /// </summary>
        public static void EnableSmartResize(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                if(!setupInterface.Ptr.EnableSmartResizePlugin)
                {
                    setupInterface.Ptr.EnableSmartResizePlugin = true;
                }
            }
        }

        /// <summary>
        /// Sets the split-screen option of the smart-resize settings. The same settings interface
        /// also holds the non-linear stretch and sharpness options.
        /// </summary>
        public static void SetSplitScreen(this NMPCAdvancedMediaPlaybackClass mediaPlayback, Boolean isEnabled)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                setupInterface.Ptr.SmartResizeSplitScreen = isEnabled;
            }
        }

        /// <summary>
        /// Passes `value` through without clamping, so staying within range is left to the settings
        /// interface.
        /// </summary>
        public static void SetEnhancedResizeSharpness(this NMPCAdvancedMediaPlaybackClass mediaPlayback, double value)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                setupInterface.Ptr.EnhancedResizeSharpness = value;
            }
        }

        /// <summary>
        /// Toggles hardware acceleration through the basic-video settings. Exceptions propagate.
        /// </summary>
        public static void SetHardwareAcceleration(this NMPCAdvancedMediaPlaybackClass mediaPlayback, Boolean isEnabled)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSABasicVideo>())
            {
                setupInterface.Ptr.UseHardwareAcceleration = isEnabled;
            }
        }

        /// <summary>
        /// Sets the deinterlacing mode string directly. The caller must pass an identifier the
        /// settings interface accepts.
        /// </summary>
        public static void SetDeinterlacing(this NMPCAdvancedMediaPlaybackClass mediaPlayback, String mode)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSADeinterlacing>())
            {
                setupInterface.Ptr.DeinterlacingMode = mode;
            }
        }

        /// <summary>
        /// Each explicit AudioOutputMode writes three settings together: preferred output hardware,
        /// downmix mode and upmix mode. The default branch instead mirrors the system speaker
        /// configuration. All writes go through the same remix settings object, so the three values
        /// are always changed as a set.
        /// </summary>
        public static void SetAudioOutputMode(this NMPCAdvancedMediaPlaybackClass mediaPlayback, AudioOutputMode mode)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSAAudioRemix>())
            {
                switch (mode)
                {
                    // Two-channel output uses the surround downmix and the default upmix, while
                    // the six- and eight-channel modes below use the default downmix and the
                    // surround upmix.
                    case AudioOutputMode.EllemexSurround20:
                        setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676}";
                        setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                        setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        break;
                    case AudioOutputMode.EllemexSurround51:
                        setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}";
                        setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        break;
                    case AudioOutputMode.EllemexSurround71:
                        setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}";
                        setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        break;
                    case AudioOutputMode.SPDIF:
                        setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}";
                        setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        break;
                    // The default branch reads SystemSpeakerConfig through the
                    // INMPCSAAudioRemixSystemSettings view of the same remix object. It picks the
                    // matching hardware value and adds mixing modes for that layout. For example,
                    // a Six.Channel system configuration sets Six.Channel hardware with both
                    // surround modes.
                    default:
                        var setupInterfaceSysSetting = (setupInterface.Ptr as INMPCSAAudioRemixSystemSettings);
                        // Equals is an ordinal, case-sensitive comparison, so the system value
                        // must match these identifiers exactly. The property is read again for
                        // each branch tested.
                        if (setupInterfaceSysSetting.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}"))
                        {
                            setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}";
                            setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                            setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        }
                        else if (setupInterfaceSysSetting.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}"))
                        {
                            setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}";
                            setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        }
                        else if (setupInterfaceSysSetting.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}"))
                        {
                            setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}";
                            setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        }
                        else if (setupInterfaceSysSetting.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.220..{9AD0B8AB-EE93-4e67-8F3A-856185F8A240}"))
                        {
                            setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.220..{9AD0B8AB-EE93-4e67-8F3A-856185F8A240}";
                            setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        }
                        else if (setupInterfaceSysSetting.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.310..{8BBDDF54-BBA2-4bdd-8FBD-0F700B8152E7}"))
                        {
                            setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.310..{8BBDDF54-BBA2-4bdd-8FBD-0F700B8152E7}";
                            setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        }
                        else if (setupInterfaceSysSetting.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676}"))
                        {
                            setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676}";
                            setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        }
                        else if (setupInterfaceSysSetting.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Headphone..{187DDBD1-F5A8-422f-B4EC-A60F14BFCD74}"))
                        {
                            setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Headphone..{187DDBD1-F5A8-422f-B4EC-A60F14BFCD74}";
                            setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        }
                        else
                        {
                            setupInterface.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Default..{CCFED861-AA06-49e0-A084-BDFCCC1B384D}";
                            setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                            setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Returns the system speaker configuration string. It returns an empty string when the
        /// remix settings object does not offer INMPCSAAudioRemixSystemSettings or when a COM error
        /// occurs. Non-COM exceptions propagate.
        /// </summary>
        public static String SystemSpeakerConfigSetting(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSAAudioRemix>())
                {
                    var setupInterfaceRemixSettingss = setupInterface.Ptr as INMPCSAAudioRemixSystemSettings;
                    if (setupInterfaceRemixSettingss != null)
                    {
                        return setupInterfaceRemixSettingss.SystemSpeakerConfig;
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }

            return "";
        }

        /// <summary>
        /// True only when the system speaker configuration equals the SPDIF hardware identifier
        /// exactly. Any lookup failure produces an empty string, which never matches, so the result
        /// is false.
        /// </summary>
        public static Boolean IsDefaultDigitalAudioSetting(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            return SystemSpeakerConfigSetting(mediaPlayback).Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}");
        }

        /// <summary>
        /// A null or empty mode leaves the current DRC mode unchanged, so only the level is written
        /// in that case. The same level goes into both ScaleLow and ScaleHigh, so a level of 5 sets
        /// both to 5.
        /// </summary>
        public static void SetDynamicRangeControl(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string mode, int level)
        {
            using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSAAudioDrc>())
            {
                if (!String.IsNullOrEmpty(mode))
                {
                    setupInterface.Ptr.Mode = mode;
                }
                setupInterface.Ptr.ScaleLow = level;
                setupInterface.Ptr.ScaleHigh = level;
            }
        }

        /// <summary>
        /// Acts only when isDisabled is true, writing the basic downmix and upmix values. Passing
        /// false writes nothing and leaves the existing remix settings in place.
        /// </summary>
        public static void SetAudioPostProcessing(this NMPCAdvancedMediaPlaybackClass mediaPlayback, Boolean isDisabled)
        {
            if (isDisabled)
            {
                using (var setupInterface = mediaPlayback.RequestSettingsInterface<INMPCSAAudioRemix>())
                {
                    setupInterface.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Basic..{4E288968-84F6-45b9-A91C-4839EACFD073}";
                    setupInterface.Ptr.UpmixMode = "NMPC.Settings.Value.Downmix.Mode.Basic..{C03482B0-C230-4419-BB21-D462CA28B0B2}";
                }
            }
        }

        /// <summary>
        /// Forwards the rectangle unchanged to the video window interface. Exceptions propagate.
        /// </summary>
        public static void SetDisplayArea(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int x, int y, int width, int height)
        {
            using (var videoWindow = mediaPlayback.RequestRuntimeControlInterface<INMPCRTVideoWindow>())
            {
                videoWindow.Ptr.SetDisplayArea(x, y, width, height);
            }
        }

        /// <summary>
        /// A zero handle returns before any interface is requested, so the current target window
        /// stays as it is.
        /// </summary>
        public static void SetTarget(this NMPCAdvancedMediaPlaybackClass mediaPlayback, IntPtr targetWindow)
        {
            if (targetWindow == IntPtr.Zero)
            {
                return;
            }
            using (var videoWindow = mediaPlayback.RequestRuntimeControlInterface<INMPCRTVideoWindow>())
            {
                videoWindow.Ptr.SetWindowHandle(targetWindow);
            }
        }

        /// <summary>
        /// Builds a tagSIZE from the WPF size. The int casts truncate toward zero, so a width of
        /// 1920.7 becomes 1920. Exceptions propagate.
        /// </summary>
        public static void SetReferenceResolution(this NMPCAdvancedMediaPlaybackClass mediaPlayback, System.Windows.Size resolution)
        {
            using (var videoWindow = mediaPlayback.RequestRuntimeControlInterface<INMPCRTD3D9SurfaceRendering>())
            {
                tagSIZE m_sizeDim = new tagSIZE();
                m_sizeDim.cx = (int)resolution.Width;
                m_sizeDim.cy = (int)resolution.Height;

                videoWindow.Ptr.SetReferenceResolution(m_sizeDim);
            }
        }

        /// <summary>
        /// Tells the display control that the display has changed. This method and the three
        /// notifiers below each request the display-control interface afresh for a single call.
        /// </summary>
        public static void DisplayChanged(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (var displayControl = mediaPlayback.RequestRuntimeControlInterface<INMPCRTDisplayControl>())
            {
                displayControl.Ptr.DisplayChanged();
            }
        }

        /// <summary>
        /// Asks the display control to repaint the window.
        /// </summary>
        public static void NotifyRepaintWindow(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (var displayControl = mediaPlayback.RequestRuntimeControlInterface<INMPCRTDisplayControl>())
            {
                displayControl.Ptr.RepaintWindow();
            }
        }

        /// <summary>
        /// Reports a window move to the display control through its MoveWindow call.
        /// </summary>
        public static void NotifyWindowPositionChanged(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (var displayControl = mediaPlayback.RequestRuntimeControlInterface<INMPCRTDisplayControl>())
            {
                displayControl.Ptr.MoveWindow();
            }
        }

        /// <summary>
        /// Reports a window resize to the display control.
        /// </summary>
        public static void NotifyResizeWindow(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (var displayControl = mediaPlayback.RequestRuntimeControlInterface<INMPCRTDisplayControl>())
            {
                displayControl.Ptr.ResizeWindow();
            }
        }

        /// <summary>
        /// Counts as in a menu when IsInMenu is true. Otherwise it counts as in a menu when
        /// navigation reports at least one button, so being outside a menu with 3 buttons still
        /// returns true. This check uses INMPCRTMenuSelection, not the version-2 interface. COM
        /// failures give false.
        /// </summary>
        public static Boolean IsMenuActive(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection>())
                {
                    if (!menuSelection.Ptr.IsInMenu())
                    {
                        using (var navigation = mediaPlayback.RequestRuntimeControlInterface<INMPCRTNavigation>())
                        {
                            return navigation.Ptr.NavigationGetButtonsCount() > 0;
                        }
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Resumes only when CanResume allows it, and returns whether the resume call was made. COM
        /// failures give false.
        /// </summary>
        public static Boolean Resume(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    if (menuSelection.Ptr.CanResume())
                    {
                        menuSelection.Ptr.Resume();
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Asks whether the fixed root-menu identifier can be selected. A COM failure, including an
        /// unsupported interface, gives false.
        /// </summary>
        public static Boolean CanSelectRootMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    return menuSelection.Ptr.CanSelectMenu("NMPC.Menu.Root..{503EF12F-E217-473d-B539-826753F21355}");
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Same check as CanSelectRootMenu, using the title-menu identifier.
        /// </summary>
        public static Boolean CanSelectTitleMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    return menuSelection.Ptr.CanSelectMenu("NMPC.Menu.Title..{3BDAB908-FE51-418b-BBAE-4DBB0C3372B4}");
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Same check as CanSelectRootMenu, using the return-menu identifier.
        /// </summary>
        public static Boolean CanReturnMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    return menuSelection.Ptr.CanSelectMenu("NMPC.Menu.Return..{C8E31A06-7833-43db-819C-6715E26585C2}");
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Selects the root menu only when it is selectable and playback is not already in a menu.
        /// COM errors are swallowed without any result, so callers cannot tell whether the
        /// selection happened.
        /// </summary>
        public static void GoToRootMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    if (menuSelection.Ptr.CanSelectMenu("NMPC.Menu.Root..{503EF12F-E217-473d-B539-826753F21355}") && !menuSelection.Ptr.IsInMenu())
                    {
                        menuSelection.Ptr.SelectMenu("NMPC.Menu.Root..{503EF12F-E217-473d-B539-826753F21355}");
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike GoToRootMenu, this does not check IsInMenu, so the title menu can be selected
        /// while another menu is showing. COM errors are swallowed.
        /// </summary>
        public static void GoToTitleMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    if (menuSelection.Ptr.CanSelectMenu("NMPC.Menu.Title..{3BDAB908-FE51-418b-BBAE-4DBB0C3372B4}"))
                    {
                        menuSelection.Ptr.SelectMenu("NMPC.Menu.Title..{3BDAB908-FE51-418b-BBAE-4DBB0C3372B4}");
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Selects the return menu when it is selectable. COM errors are swallowed silently.
        /// </summary>
        public static void ReturnToMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    if (menuSelection.Ptr.CanSelectMenu("NMPC.Menu.Return..{C8E31A06-7833-43db-819C-6715E26585C2}"))
                    {
                        menuSelection.Ptr.SelectMenu("NMPC.Menu.Return..{C8E31A06-7833-43db-819C-6715E26585C2}");
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Reports CanResume from the version-2 menu interface. COM failures give false.
        /// </summary>
        public static Boolean CanResume(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    return menuSelection.Ptr.CanResume();
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Scans the player's menu list for the root-menu identifier with an ordinal,
        /// case-insensitive comparison, and returns on the first match. GetCount is called again on
        /// each loop pass. An empty list or a COM failure gives false.
        /// </summary>
        public static Boolean IsRootMenuExisting(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                using (var menuList = new AutoComPtr<NMCoFoundationLib.INMCFConstStringList>(menuSelection.Ptr.GetMenuList()))
                {
                    for (int i = 0; i < menuList.Ptr.GetCount(); i++)
                    {
                        if (string.Compare(menuList.Ptr.GetItem(i), "NMPC.Menu.Root..{503EF12F-E217-473d-B539-826753F21355}", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Same scan as IsRootMenuExisting, looking for the title-menu identifier.
        /// </summary>
        public static Boolean IsTitleMenuExisting(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                using (var menuList = new AutoComPtr<NMCoFoundationLib.INMCFConstStringList>(menuSelection.Ptr.GetMenuList()))
                {
                    for (int i = 0; i < menuList.Ptr.GetCount(); i++)
                    {
                        if (string.Compare(menuList.Ptr.GetItem(i), "NMPC.Menu.Title..{3BDAB908-FE51-418b-BBAE-4DBB0C3372B4}", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a list with at most one entry, describing the current video stream, and passes it
        /// with selected index 0 to PlaybackEventHelper.GetNewView. A COM failure before the Add
        /// leaves the list empty, and index 0 is still passed.
        /// </summary>
        public static System.ComponentModel.ICollectionView GetVideoStreams(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            var streams = new System.Collections.Generic.List<VideoStreamInfo>();
            try
            {
                using (var videoInfo = mediaPlayback.RequestRuntimeControlInterface<INMPCRTVideoCodecInfo>())
                using (var videoStreamInfo = new AutoComPtr<INMPCRTVideoStreamInfo>(videoInfo.Ptr.GetVideoStreamInfo()))
                {
                    VideoStreamInfo newVideoStreamInfo = new VideoStreamInfo();
                    var innerInfo = videoStreamInfo.Ptr.GetStreamType();
                    // MPEG2 and VC1 map directly. Any other stream type is offset by 11 and then
                    // converted, so raw type 2 becomes 13, which yields the VideoCoding member
                    // with value 13 if one is defined, or default(VideoCoding) otherwise.
                    newVideoStreamInfo.Coding = innerInfo == NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEOSTREAMINFO_STREAMTYPE_MPEG2 ? VideoCoding.MPEG2 : innerInfo == NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEOSTREAMINFO_STREAMTYPE_VC1 ? VideoCoding.VC1 : Int32ConvertEnumType<VideoCoding>((int)innerInfo + 10 + 1);
                    var snrInfo = videoStreamInfo.Ptr.GetNativeResolution();
                    // The native resolution comes back as integer cx and cy, which are widened
                    // into a WPF Size.
                    newVideoStreamInfo.Resolution = new System.Windows.Size(snrInfo.cx, snrInfo.cy);
                    newVideoStreamInfo.FrameRate = videoStreamInfo.Ptr.GetStreamFrameRate();
                    newVideoStreamInfo.OutputFrameRate = videoStreamInfo.Ptr.GetPlaybackFrameRate();
                    streams.Add(newVideoStreamInfo);
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }

            return PlaybackEventHelper.GetNewView(streams, 0);
        }

        /// <summary>
        /// Converts an int to enum T only when Enum.IsDefined reports that value. It parses the
        /// invariant-culture digits through Enum.Parse. An undefined value gives default(T), the
        /// enum's zero value, whether or not zero is a named member. T must be an enum type,
        /// because Enum.IsDefined throws ArgumentException for any other type.
        /// </summary>
        public static T Int32ConvertEnumType<T>(this int source)
        {
            if (Enum.IsDefined(typeof(T), source))
            {
                return (T)Enum.Parse(typeof(T), source.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Uses the same mapping as GetVideoStreams, written as if/else, but returns the single
        /// value directly. A COM failure gives null rather than an empty list.
        /// </summary>
        public static VideoStreamInfo? GetCurrentVideoStreamInfo(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var videoInfo = mediaPlayback.RequestRuntimeControlInterface<INMPCRTVideoCodecInfo>())
                using (var videoStreamInfo = new AutoComPtr<INMPCRTVideoStreamInfo>(videoInfo.Ptr.GetVideoStreamInfo()))
                {
                    VideoStreamInfo newVideoStreamInfo = new VideoStreamInfo();
                    var innerInfo = videoStreamInfo.Ptr.GetStreamType();
                    if (innerInfo == NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEOSTREAMINFO_STREAMTYPE_MPEG2)
                    {
                        newVideoStreamInfo.Coding = VideoCoding.MPEG2;
                    }
                    else if (innerInfo == NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEOSTREAMINFO_STREAMTYPE_VC1)
                    {
                        newVideoStreamInfo.Coding = VideoCoding.VC1;
                    }
                    else
                    {
                        newVideoStreamInfo.Coding = Int32ConvertEnumType<VideoCoding>((int)innerInfo + 10 + 1);
                    }

                    var snrInfo = videoStreamInfo.Ptr.GetNativeResolution();
                    newVideoStreamInfo.Resolution = new System.Windows.Size(snrInfo.cx, snrInfo.cy);
                    newVideoStreamInfo.FrameRate = videoStreamInfo.Ptr.GetStreamFrameRate();
                    newVideoStreamInfo.OutputFrameRate = videoStreamInfo.Ptr.GetPlaybackFrameRate();

                    return newVideoStreamInfo;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Collects one AudioStreamInfo per primary audio element and passes the current element
        /// index to GetNewView. The index stays -1 when there are no elements. Because the list
        /// lives outside the try, a COM error partway through returns the streams already added
        /// along with the index already read.
        /// </summary>
        public static System.ComponentModel.ICollectionView GetAudioStreams(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            int audioStreamSelectedIndex = -1;
            var tempAudioStreamList = new System.Collections.Generic.List<AudioStreamInfo>();
            try
            {
                using (var rtElemSelectionProvider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                using (var audioSelect = new AutoComPtr<INMPCRTElementSelection>(rtElemSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}")))
                {
                    var elementCount = audioSelect.Ptr.GetElementCount();
                    if (elementCount > 0)
                    {
                        audioStreamSelectedIndex = audioSelect.Ptr.GetCurrentElement();
                        for (int i = 0; i < elementCount; i++)
                        {
                            using (var elemInfo = new AutoComPtr<INMPCRTElementInfo>(audioSelect.Ptr.GetElementInfo(i)))
                            {
                                AudioStreamInfo newAudioInfo = new AudioStreamInfo();
                                string id = "";
                                // A COM failure reading the language id alone is swallowed, so the
                                // stream is still listed with an empty id. A non-string value
                                // becomes null through `as string`.
                                try
                                {
                                    id = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_TYPE_LANGUAGE_ID) as string;
                                }
                                catch (Exception e)
                                {
                                    if (!e.IsComException())
                                    {
                                        throw;
                                    }
                                }
                                string format=elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_TYPE_AUDIO_FORMAT) as string;
                                // The channel count defaults to 2. A null value keeps 2, and a
                                // value whose text fails int.TryParse is reset to 2, because
                                // TryParse writes 0 on failure. For example, "6" gives 6, while
                                // "six" or null give 2.
                                int chnum = 2;
                                object chnumobj = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_TYPE_AUDIO_CHANNEL_COUNT);
                                if (chnumobj != null && !int.TryParse(chnumobj.ToString(), out chnum))
                                {
                                    chnum = 2;
                                }

                                newAudioInfo.LanguageId = id;
                                newAudioInfo.AudioFormat = format;
                                newAudioInfo.ChannelCount = chnum;
                                tempAudioStreamList.Add(newAudioInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }

            return PlaybackEventHelper.GetNewView(tempAudioStreamList, audioStreamSelectedIndex);
        }

        /// <summary>
        /// Works in three stages. Outside a menu, it returns null when there is no primary audio
        /// element. It then returns null when the last checked audio stream type is reported
        /// unavailable. Only after that does it read the source and output stream info. Inside a
        /// menu, the element-count check is skipped.
        /// </summary>
        public static AudioCodecInfo? GetCurrentAudioCodecInfo(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                // IsMenuActive swallows its own COM errors and returns false, so a failure there
                // leads into the element-count check rather than skipping it.
                if (!IsMenuActive(mediaPlayback))
                {
                    using (var rtElemSelectionProvider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                    using (var audioSelect = new AutoComPtr<INMPCRTElementSelection>(rtElemSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}")))
                    {
                        var elementCount = audioSelect.Ptr.GetElementCount();
                        if (elementCount <= 0)
                        {
                            return null;
                        }
                    }
                }

                using (var audioCodecAvaInfo = mediaPlayback.RequestRuntimeControlInterface<INMPCRTAudioCodecAvailabilityInfo>())
                {
                    NMPC_AUDIOSTREAMINFO_STREAMTYPE type;
                    Boolean isAvailable;
                    audioCodecAvaInfo.Ptr.GetLastCheckedAudioStreamType(out type, out isAvailable);
                    if (!isAvailable)
                    {
                        return null;
                    }
                }

                using (var audioCodecInfo = mediaPlayback.RequestRuntimeControlInterface<INMPCRTAudioCodecInfo>())
                {
                    AudioCodecInfo aci = new AudioCodecInfo();
                    using (var inputAudioStream=new AutoComPtr<INMPCRTAudioStreamInfo>( audioCodecInfo.Ptr.GetSourceAudioStreamInfo()))
                    {
                        aci.InputBitrate = inputAudioStream.Ptr.GetBitRate();
                        var temp = inputAudioStream.Ptr.GetChannelMask();
                        // The channel count comes from the number of set bits in the channel mask,
                        // as computed by GetChannelCount.
                        aci.InputChannelCount = GetChannelCount(temp);
                        var innerInfo = inputAudioStream.Ptr.GetStreamType();
                        // Input and output coding are both set from the source stream's type. The
                        // output stream below supplies only its channel count and bitrate.
                        aci.InputAudioCoding = aci.OutputAudioCoding = Int32ConvertEnumType<AudioCoding>((int)innerInfo);
                    }
                    using (var outputAudioStream=new AutoComPtr<INMPCRTAudioStreamInfo>( audioCodecInfo.Ptr.GetOutputAudioStreamInfo()))
                    {
                        aci.OutputChannelCount = GetChannelCount(outputAudioStream.Ptr.GetChannelMask());
                        aci.OutputBitrate = outputAudioStream.Ptr.GetBitRate();
                    }
                    return aci;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Counts set bits by shifting right one place per pass and adding the low bit. For
        /// example, a mask of 63 (six low bits) gives 6 and 0b1011 gives 3. Only positive masks are
        /// counted: zero or a mask with the sign bit set gives 0.
        /// </summary>
        private static int GetChannelCount(Int32 channelMask)
        {
            int count = 0;
            for (; channelMask > 0; channelMask >>= 1)
            {
                count += (channelMask & 1);
            }

            return count;
        }

        /// <summary>
        /// Lists one SubtitleInfo per primary subpicture element and passes the current element
        /// index to GetNewView, or -1 when there are none. A COM error after some items have been
        /// added returns those items.
        /// </summary>
        public static System.ComponentModel.ICollectionView GetSubtitleStreams(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            var streams = new System.Collections.Generic.List<SubtitleInfo>();
            int streamSelectedIndex=-1;
            try
            {
                using (var rtElemSelectionProvider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                using (var subpictSelect = new AutoComPtr<INMPCRTElementSelection>(rtElemSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}")))
                {
                    int elementCount = subpictSelect.Ptr.GetElementCount();
                    if (elementCount > 0)
                    {
                        streamSelectedIndex = subpictSelect.Ptr.GetCurrentElement();
                        for (int i = 0; i < elementCount; i++)
                        {
                            using (var elemInfo = new AutoComPtr<INMPCRTElementInfo>(subpictSelect.Ptr.GetElementInfo(i)))
                            {
                                SubtitleInfo newSubtitle = new SubtitleInfo();
                                string id = "";
                                string id_ext = "";
                                // Both language reads share one try, so a COM failure reading the
                                // extension keeps an id already read and leaves the extension as
                                // an empty string.
                                try
                                {
                                    id = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_TYPE_LANGUAGE_ID) as string;
                                    id_ext = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_TYPE_LANGUAGE_EXTENSION) as string;
                                }
                                catch (Exception e)
                                {
                                    if (!e.IsComException())
                                    {
                                        throw;
                                    }
                                }

                                newSubtitle.LanguageId = id;
                                newSubtitle.LanguageExtend = id_ext;
                                streams.Add(newSubtitle);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }
            return PlaybackEventHelper.GetNewView(streams, streamSelectedIndex);
        }

        /// <summary>
        /// Each angle is named by its element description. The current angle index is read only
        /// when at least one angle exists. A COM error partway through keeps the angles already
        /// added.
        /// </summary>
        public static System.ComponentModel.ICollectionView GetAngles(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            int angleSelectedIndex = -1;
            var tempAngleList = new System.Collections.Generic.List<AngleInfo>();

            try
            {
                using (var rtElemSelectionProvider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                using (var angleSelect = new AutoComPtr<INMPCRTElementSelection>(rtElemSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Angles..{0022D56F-34AC-4ECA-B49E-DD593FA143F7}")))
                {
                    var elementCount = angleSelect.Ptr.GetElementCount();
                    if (elementCount > 0)
                    {
                        angleSelectedIndex = angleSelect.Ptr.GetCurrentElement();
                        for (int i = 0; i < elementCount; i++)
                        {
                            AngleInfo newAngleInfo = new AngleInfo();
                            string angleName = angleSelect.Ptr.GetElementDescription(i);
                            newAngleInfo.AngleName = angleName;
                            tempAngleList.Add(newAngleInfo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }

            return PlaybackEventHelper.GetNewView(tempAngleList, angleSelectedIndex);
        }
    
        /// <summary>
        /// Serialises the current position into an HGLOBAL-backed IStream and returns it together
        /// with the media id. When the media id is empty, the Bookmark is returned with neither
        /// field set. No catch is present, so errors propagate after the finally block runs.
        /// </summary>
        public static Bookmark CreateBookmarksAtCurrentPosition(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            Bookmark result = new Bookmark();
            IntPtr ptrStream = IntPtr.Zero;
            try
            {
                System.Runtime.InteropServices.ComTypes.IStream newStream = null;
                // The stream is created over a 4096-byte HGLOBAL, with the flag set so that the
                // memory is freed when the stream is released.
                NativeMethods.CreateStreamOnHGlobal(Marshal.AllocHGlobal(4096), true, out ptrStream);
                if (ptrStream != IntPtr.Zero)
                {
                    // GetObjectForIUnknown gives a runtime-callable wrapper that holds its own
                    // reference. That is why the raw pointer can be released in the finally block
                    // while the returned stream stays usable.
                    newStream = Marshal.GetObjectForIUnknown(ptrStream) as System.Runtime.InteropServices.ComTypes.IStream;
                }
                string mediaId = "";

                using (var bookmark = mediaPlayback.RequestRuntimeControlInterface<INMPCRTBookmark>())
                {
                    bookmark.Ptr.BookmarkSerializeToStream(newStream);
                    // Seek(0, 0, ...) rewinds to the start (origin 0 is STREAM_SEEK_SET), so a
                    // later reader starts at the serialised data instead of its end. IntPtr.Zero
                    // skips returning the new position.
                    newStream.Seek(0, 0, IntPtr.Zero);
                    mediaId = bookmark.Ptr.BookmarkGetMediaID();
                }
                if (mediaId.Length > 0)
                {
                    result.MediaId = mediaId;
                    result.BookmarkStream = newStream;
                }
            }
            finally
            {
                if (ptrStream != IntPtr.Zero)
                {
                    Marshal.Release(ptrStream);
                    ptrStream = IntPtr.Zero;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the media id of the current disc, or an empty string on a COM failure. Non-COM
        /// exceptions propagate.
        /// </summary>
        public static string BookmarkGetMediaID(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (var bookmark = mediaPlayback.RequestRuntimeControlInterface<INMPCRTBookmark>())
                {
                    return bookmark.Ptr.BookmarkGetMediaID();
                }
            }
            catch(Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return "";
            }
        }

        /// <summary>
        /// Passes the stream as it is to the bookmark interface, so its read position is whatever
        /// the caller left it at. Exceptions propagate.
        /// </summary>
        public static void BookmarkUnserializeFromStream(this NMPCAdvancedMediaPlaybackClass mediaPlayback, System.Runtime.InteropServices.ComTypes.IStream stream)
        {
            using (var bookmark = mediaPlayback.RequestRuntimeControlInterface<INMPCRTBookmark>())
            {
                bookmark.Ptr.BookmarkUnserializeFromStream(stream);
            }
        }

        /// <summary>
        /// Writes Mute only when it differs from the requested state. The result is true whether or
        /// not a write was needed. A COM failure gives false.
        /// </summary>
        public static bool SetMute(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool isMute)
        {
            try
            {
                using (var audioSetting = mediaPlayback.RequestSettingsInterface<INMPCSABasicAudio>())
                {
                    if (audioSetting.Ptr.Mute != isMute)
                    {
                        audioSetting.Ptr.Mute = isMute;
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Accepts a volume only within the interface's inclusive bounds. With bounds 0 and 100,
        /// 100 is written and true returned, while 100.5 is rejected with false and the volume is
        /// left unchanged. COM failures also give false.
        /// </summary>
        public static bool ChangeVolume(this NMPCAdvancedMediaPlaybackClass mediaPlayback, double vol)
        {
            try
            {
                using (var audioSetting = mediaPlayback.RequestSettingsInterface<INMPCSABasicAudio>())
                {
                    if (vol >= audioSetting.Ptr.Volume_Min && vol <= audioSetting.Ptr.Volume_Max)
                    {
                        audioSetting.Ptr.Volume = vol;
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }
    }
}
