/*
 * Turns fixed resource keys into display text for the editing UI. A static constructor loads one
 * XAML ResourceDictionary, and each public property passes a constant dotted key such as
 * "Editing.Audio" to GetString. GetString reads that dictionary and falls back to the key itself
 * when there is no entry. A few getters also replace the literal characters \r\n with real line
 * breaks. EditingUIEditPageFileBrowserFilter is the only getter that keeps state: it pairs
 * looked-up labels with built-in extension patterns into one file-dialog filter and caches the
 * result. Callers need no setup, because the type initializer runs before any member is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Resources;
using System.Text;

namespace Ellemex.Vision.CyvoTor
{
	/// <summary>
	/// Holds no instance state. The loaded dictionary is shared by every getter, while the pattern
	/// map and the cached filter string are used only by EditingUIEditPageFileBrowserFilter. Apart
	/// from that filter, nothing is cached, so each property read repeats a dictionary lookup and
	/// returns whatever text the entry holds at that moment.
	/// </summary>
	public static class Strings
	{
		#region Fields

		/// <summary>
		/// The loaded string table; only the static constructor assigns it and only GetString reads
		/// it. If setting its Source threw, the field still refers to the dictionary created just
		/// before, which then holds no entries, so every GetString call returns its own key.
		/// </summary>
		private static ResourceDictionary _resources;

		/// <summary>
		/// Cached result of EditingUIEditPageFileBrowserFilter. It stays null until that getter
		/// first runs and is then returned as is. The built text always contains the pattern
		/// segments, so it is never empty once set, and the getter's IsNullOrEmpty test is true
		/// only before the first build.
		/// </summary>
		private static string editingUIEditPageFileBrowserFilter;
		/// <summary>
		/// Maps a filter's resource key to its pattern segment, for example
		/// "EditingUI.EditPageFileBrowserFilterDVDFiles" to "|*.vob|". The same string is the label
		/// key passed to GetString and the key into this map, so each filter needs an entry in both
		/// the resource file and this map, spelled identically.
		/// </summary>
		private static Dictionary<string, string> fileFilterDic;
		#endregion

		#region Constructors
		/// <summary>
		/// Runs once, before the first access to any member, and is the only code that assigns
		/// _resources. Exceptions from creating the dictionary or from loading its Source are
		/// caught, so the type still initializes. When only the Source load fails, the dictionary
		/// is left empty and the getters return their keys.
		/// </summary>
		static Strings()
		{
			// The try covers both the construction and the Source assignment, so an invalid or
			// unreachable pack URI is absorbed here rather than surfacing at the first property
			// read.
			try
			{
				// The dictionary is created before Source is set, so the field already holds an
				// empty object if the Source assignment throws. Lookups on that object return null
				// and GetString falls back to the key.
				_resources = new ResourceDictionary();
				// The pack URI names the CyvoTor assembly and the file inside it. Renaming either
				// one leaves the dictionary without entries.
				_resources.Source = new Uri("pack://application:,,,/CyvoTor;component/NVStringResources.xaml");
			}
			catch (Exception e)
			{
				// Only the message is traced and the exception is dropped, so the caller gets no
				// signal. Raw keys such as "EditingUI.ClipMenuCut" appearing in the UI are the
				// visible sign that loading failed.
				Trace.WriteLine(e.Message);
			}
		}
		#endregion

		#region Methods

		#region Internal

		/// <summary>
		/// Resolves one key to text and is the single path every getter takes into the dictionary.
		/// For a key with no entry it returns the key itself: GetString("Editing.Dummy") on a
		/// dictionary without that entry yields "Editing.Dummy", so the UI shows the key instead of
		/// a blank. Lookup is exact, so the key's case and spelling must match the resource file.
		/// </summary>
		public static string GetString(string key)
		{
			// The ResourceDictionary indexer returns null for an absent key instead of throwing,
			// which is what allows the fallback below.
			object val = _resources[key];
			// The null test is made on the raw value before the cast, so only a missing entry
			// selects the key. An entry that exists but holds a non-string object passes the test
			// and comes back as null from the as cast.
			return (val == null)
				? key
				: (val as string);
		}

		#endregion

		#endregion

		#region Properties

		#region Common

		/// <summary>
		/// Every plain getter in this class has this shape: one GetString call with a constant key,
		/// and nothing stored between reads. If the loaded dictionary has no "Track.VideoPrefix"
		/// entry, this property returns the text "Track.VideoPrefix" itself.
		/// </summary>
		public static string VideoTrackPrefix
		{
			get { return GetString("Track.VideoPrefix"); }
		}

		/// <summary>
		/// Uses a key separate from the video prefix, so the two can be worded independently in the
		/// resource file; neither is derived from the other.
		/// </summary>
		public static string AudioTrackPrefix
		{
			get { return GetString("Track.AudioPrefix"); }
		}

		#endregion

		#region Editing

		/// <summary>
		/// In the Editing group each key is the property name with a dot after "Editing", so
		/// EditingAnchorPoint reads "Editing.AnchorPoint" and EditingY reads "Editing.Y". A new
		/// getter here needs the same key added to the resource file, or it shows the key.
		/// </summary>
		public static string EditingAnchorPoint
		{
			get { return GetString("Editing.AnchorPoint"); }
		}

		public static string EditingAudio
		{
			get { return GetString("Editing.Audio"); }
		}

		public static string EditingAudioLevel
		{
			get { return GetString("Editing.AudioLevel"); }
		}

		public static string EditingChapter
		{
			get { return GetString("Editing.Chapter"); }
		}

		/// <summary>
		/// Like its neighbours, this getter only forwards the constant key; callers get whatever
		/// text the "Editing.Dummy" entry holds, or the key when there is no entry.
		/// </summary>
		public static string EditingDummy
		{
			get { return GetString("Editing.Dummy"); }
		}

		public static string EditingHorizontal
		{
			get { return GetString("Editing.Horizontal"); }
		}

		public static string EditingMasterEffects
		{
			get { return GetString("Editing.MasterEffects"); }
		}

		public static string EditingMusic
		{
			get { return GetString("Editing.Music"); }
		}

		public static string EditingNarration
		{
			get { return GetString("Editing.Narration"); }
		}

		public static string EditingOpacity
		{
			get { return GetString("Editing.Opacity"); }
		}

		public static string EditingPosition
		{
			get { return GetString("Editing.Position"); }
		}

		public static string EditingRotation
		{
			get { return GetString("Editing.Rotation"); }
		}

		public static string EditingScale
		{
			get { return GetString("Editing.Scale"); }
		}

		public static string EditingVertical
		{
			get { return GetString("Editing.Vertical"); }
		}

		public static string EditingVideo
		{
			get { return GetString("Editing.Video"); }
		}

		public static string EditingX
		{
			get { return GetString("Editing.X"); }
		}

		public static string EditingY
		{
			get { return GetString("Editing.Y"); }
		}

		#endregion

		#region EditingUI

		/// <summary>
		/// Most EditingUI getters read "EditingUI." followed by the rest of the property name, as
		/// here with "EditingUI.TimelineTabHeader". A few break that pattern and are noted below,
		/// so when renaming either side, check the key string in the getter rather than inferring
		/// it from the name.
		/// </summary>
		public static string EditingUITimelineTabHeader
		{
			get { return GetString("EditingUI.TimelineTabHeader"); }
		}

		public static string EditingUIStoryboardTabHeader
		{
			get { return GetString("EditingUI.StoryboardTabHeader"); }
		}

		public static string EditingUIDownloadClipArt
		{
			get { return GetString("EditingUI.DownloadClipArt"); }
		}

		public static string EditingUIEffect
		{
			get { return GetString("EditingUI.Effect"); }
		}

		public static string EditingUITransition
		{
			get { return GetString("EditingUI.Transition"); }
		}

		public static string EditingUITextProperty
		{
			get { return GetString("EditingUI.TextProperty"); }
		}

		public static string EditingUIDragAssetsTip
		{
			get { return GetString("EditingUI.DragAssetsTip"); }
		}

		/// <summary>
		/// This getter and EditingUINoEmptyPositionTipShort read two separate entries. The short
		/// text is not cut from the long one, so changing one leaves the other as it was.
		/// </summary>
		public static string EditingUINoEmptyPositionTip
		{
			get { return GetString("EditingUI.NoEmptyPositionTip"); }
		}

		public static string EditingUIUnableToInsert
		{
			get { return GetString("EditingUI.UnableToInsert"); }
		}

		public static string EditingUINoEmptyPositionTipShort
		{
			get { return GetString("EditingUI.NoEmptyPositionTipShort"); }
		}

		public static string EditingUIGroupedPiPAddEffectWarning
		{
			get { return GetString("EditingUI.GroupedPiPAddEffectWarning"); }
		}

		/// <summary>
		/// The AddTrackMenu getters and the later TrackMenuAdd getters read different keys, for
		/// example "EditingUI.AddTrackMenuAV" and "EditingUI.TrackMenuAddVideoAudio". Similar menu
		/// labels can therefore carry different text, and editing one entry does not change the
		/// other.
		/// </summary>
		public static string EditingUIAddTrackMenuAV
		{
			get { return GetString("EditingUI.AddTrackMenuAV"); }
		}

		public static string EditingUIAddTrackMenuVideo
		{
			get { return GetString("EditingUI.AddTrackMenuVideo"); }
		}

		public static string EditingUIAddTrackMenuAudio
		{
			get { return GetString("EditingUI.AddTrackMenuAudio"); }
		}

		/// <summary>
		/// The three DetectMenu getters differ from their neighbours only by extra parentheses
		/// around the call, which change nothing. Similar detection labels also come from ClipMenu,
		/// StoryboardMenuItem and AssetMenu keys, and each is looked up on its own.
		/// </summary>
		public static string EditingUIDetectMenuSceneDetection
		{
			get { return (GetString("EditingUI.DetectMenuSceneDetection")); }
		}

		public static string EditingUIDetectMenuAdSpotter
		{
			get { return (GetString("EditingUI.DetectMenuAdSpotter")); }
		}

		public static string EditingUIDetectMenuMusicGrabber
		{
			get { return (GetString("EditingUI.DetectMenuMusicGrabber")); }
		}

		public static string EditingUITrackMenuRename
		{
			get { return GetString("EditingUI.TrackMenuRename"); }
		}

		public static string EditingUITrackMenuRemoveEmptyTrack
		{
			get { return GetString("EditingUI.TrackMenuRemoveEmptyTrack"); }
		}

		public static string EditingUITrackMenuAdd
		{
			get { return GetString("EditingUI.TrackMenuAdd"); }
		}

		public static string EditingUITrackMenuAddVideoAudio
		{
			get { return GetString("EditingUI.TrackMenuAddVideoAudio"); }
		}

		public static string EditingUITrackMenuAddVideo
		{
			get { return GetString("EditingUI.TrackMenuAddVideo"); }
		}

		public static string EditingUITrackMenuAddAudio
		{
			get { return GetString("EditingUI.TrackMenuAddAudio"); }
		}

		/// <summary>
		/// Hide and Show, and below them Unlock and Lock, are paired keys. Nothing in this class
		/// chooses between them; whichever property the caller reads is the text it gets.
		/// </summary>
		public static string EditingUITrackMenuHideTrack
		{
			get { return GetString("EditingUI.TrackMenuHideTrack"); }
		}

		public static string EditingUITrackMenuShowTrack
		{
			get { return GetString("EditingUI.TrackMenuShowTrack"); }
		}

		public static string EditingUITrackMenuUnlockTrack
		{
			get { return GetString("EditingUI.TrackMenuUnlockTrack"); }
		}

		public static string EditingUITrackMenuLockTrack
		{
			get { return GetString("EditingUI.TrackMenuLockTrack"); }
		}

		/// <summary>
		/// TrackMenuTrackSize and its three options Minimal, Mixed and Extended are four
		/// independent entries; no option text is built from the parent key.
		/// </summary>
		public static string EditingUITrackMenuTrackSize
		{
			get { return GetString("EditingUI.TrackMenuTrackSize"); }
		}

		public static string EditingUITrackMenuTrackSizeMinimal
		{
			get { return GetString("EditingUI.TrackMenuTrackSizeMinimal"); }
		}

		public static string EditingUITrackMenuTrackSizeMixed
		{
			get { return GetString("EditingUI.TrackMenuTrackSizeMixed"); }
		}

		public static string EditingUITrackMenuTrackSizeExtended
		{
			get { return GetString("EditingUI.TrackMenuTrackSizeExtended"); }
		}

		/// <summary>
		/// Reads a StoryboardMenuItem key even though it sits among track and clip items. The
		/// storyboard getters are spread through this region, so find one by its key string rather
		/// than by position.
		/// </summary>
		public static string EditingUIStoryboardMenuItemSplit
		{
			get { return GetString("EditingUI.StoryboardMenuItemSplit"); }
		}

		/// <summary>
		/// ClipMenu getters read "EditingUI.ClipMenu" plus the rest of the name, for example
		/// "EditingUI.ClipMenuCut". Several have StoryboardMenuItem counterparts further down, such
		/// as Label, SetDuration and Fade, but each pair uses two distinct entries.
		/// </summary>
		public static string EditingUIClipMenuCut
		{
			get { return GetString("EditingUI.ClipMenuCut"); }
		}

		public static string EditingUIClipMenuCopy
		{
			get { return GetString("EditingUI.ClipMenuCopy"); }
		}

		public static string EditingUIClipMenuPaste
		{
			get { return GetString("EditingUI.ClipMenuPaste"); }
		}

		public static string EditingUIClipMenuDelete
		{
			get { return GetString("EditingUI.ClipMenuDelete"); }
		}

		public static string EditingUIClipMenuDeleteAndCloseGap
		{
			get { return GetString("EditingUI.ClipMenuDeleteAndCloseGap"); }
		}

		/// <summary>
		/// Fade, FadeIn and FadeOut are a parent label and two child labels, each a separate entry;
		/// the StoryboardMenuItem group has its own three.
		/// </summary>
		public static string EditingUIClipMenuFade
		{
			get { return GetString("EditingUI.ClipMenuFade"); }
		}

		public static string EditingUIClipMenuFadeIn
		{
			get { return GetString("EditingUI.ClipMenuFadeIn"); }
		}

		public static string EditingUIClipMenuFadeOut
		{
			get { return GetString("EditingUI.ClipMenuFadeOut"); }
		}

		public static string EditingUIClipMenuTimeStretch
		{
			get { return GetString("EditingUI.ClipMenuTimeStretch"); }
		}

		public static string EditingUIClipMenuShowKeyframes
		{
			get { return GetString("EditingUI.ClipMenuShowKeyframes"); }
		}

		public static string EditingUIClipMenuLabel
		{
			get { return GetString("EditingUI.ClipMenuLabel"); }
		}

		public static string EditingUIClipMenuSetDuration
		{
			get { return GetString("EditingUI.ClipMenuSetDuration"); }
		}

		public static string EditingUIClipMenuSetTransition
		{
			get { return GetString("EditingUI.ClipMenuSetTransition"); }
		}

		public static string EditingUIClipMenuDetect
		{
			get { return GetString("EditingUI.ClipMenuDetect"); }
		}

		public static string EditingUIClipMenuScene
		{
			get { return GetString("EditingUI.ClipMenuScene"); }
		}

		public static string EditingUIClipMenuAdSpotter
		{
			get { return GetString("EditingUI.ClipMenuAdSpotter"); }
		}

		public static string EditingUIClipMenuMusicGrabber
		{
			get { return GetString("EditingUI.ClipMenuMusicGrabber"); }
		}

		public static string EditingUIClipMenuLinkVideoAndAudio
		{
			get { return GetString("EditingUI.ClipMenuLinkVideoAndAudio"); }
		}

		public static string EditingUIClipMenuUnlinkVideoAndAudio
		{
			get { return GetString("EditingUI.ClipMenuUnlinkVideoAndAudio"); }
		}

		/// <summary>
		/// The Hide and Show pairs for waveforms and effect tracks are separate entries; the class
		/// returns whichever key the caller asks for and keeps no toggle state.
		/// </summary>
		public static string EditingUIClipMenuHideWaveform
		{
			get { return GetString("EditingUI.ClipMenuHideWaveform"); }
		}

		public static string EditingUIClipMenuShowWaveform
		{
			get { return GetString("EditingUI.ClipMenuShowWaveform"); }
		}

		public static string EditingUIClipMenuHideEffectTracks
		{
			get { return GetString("EditingUI.ClipMenuHideEffectTracks"); }
		}

		public static string EditingUIClipMenuShowEffectTracks
		{
			get { return GetString("EditingUI.ClipMenuShowEffectTracks"); }
		}

		public static string EditingUIClipMenuDeleteAllEffects
		{
			get { return GetString("EditingUI.ClipMenuDeleteAllEffects"); }
		}

		/// <summary>
		/// The keyframe items are a parent label plus set, select, select all, previous, next,
		/// delete and delete all, and each reads its own "EditingUI.ClipMenu..." key.
		/// </summary>
		public static string EditingUIClipMenuKeyframes
		{
			get { return GetString("EditingUI.ClipMenuKeyframes"); }
		}

		public static string EditingUIClipMenuSetKeyframe
		{
			get { return GetString("EditingUI.ClipMenuSetKeyframe"); }
		}

		public static string EditingUIClipMenuSelectKeyframe
		{
			get { return GetString("EditingUI.ClipMenuSelectKeyframe"); }
		}

		public static string EditingUIClipMenuSelectAllKeyframes
		{
			get { return GetString("EditingUI.ClipMenuSelectAllKeyframes"); }
		}

		public static string EditingUIClipMenuGoPreviousKeyframe
		{
			get { return GetString("EditingUI.ClipMenuGoPreviousKeyframe"); }
		}

		public static string EditingUIClipMenuGoNextKeyframe
		{
			get { return GetString("EditingUI.ClipMenuGoNextKeyframe"); }
		}

		public static string EditingUIClipMenuDeleteKeyframe
		{
			get { return GetString("EditingUI.ClipMenuDeleteKeyframe"); }
		}

		public static string EditingUIClipMenuDeleteAllKeyframes
		{
			get { return GetString("EditingUI.ClipMenuDeleteAllKeyframes"); }
		}

		/// <summary>
		/// Trim, TrimVideo and TrimAudio are three entries; TrimVideo and TrimAudio are not formed
		/// by appending to the Trim text.
		/// </summary>
		public static string EditingUIStoryboardMenuItemTrim
		{
			get { return GetString("EditingUI.StoryboardMenuItemTrim"); }
		}

		public static string EditingUIStoryboardMenuItemTrimVideo
		{
			get { return GetString("EditingUI.StoryboardMenuItemTrimVideo"); }
		}

		/// <summary>
		/// Reads "EditingUI.EasymodeMenuItemChangeVolume", which is outside the StoryboardMenuItem
		/// pattern of its neighbours; the property name still equals the key without the dot.
		/// </summary>
		public static string EditingUIEasymodeMenuItemChangeVolume
		{
			get { return GetString("EditingUI.EasymodeMenuItemChangeVolume"); }
		}

		public static string EditingUIStoryboardMenuItemTrimAudio
		{
			get { return GetString("EditingUI.StoryboardMenuItemTrimAudio"); }
		}

		public static string EditingUIStoryboardMenuItemOpenProperties
		{
			get { return GetString("EditingUI.StoryboardMenuItemOpenProperties"); }
		}

		public static string EditingUIStoryboardMenuItemDeleteItem
		{
			get { return GetString("EditingUI.StoryboardMenuItemDeleteItem"); }
		}

		public static string EditingUIStoryboardMenuItemDeleteLinkedAudio
		{
			get { return GetString("EditingUI.StoryboardMenuItemDeleteLinkedAudio"); }
		}

		public static string EditingUIStoryboardMenuItemDeleteAllEffects
		{
			get { return GetString("EditingUI.StoryboardMenuItemDeleteAllEffects"); }
		}

		public static string EditingUIStoryboardMenuItemDeleteAndCloseGap
		{
			get { return GetString("EditingUI.StoryboardMenuItemDeleteAndCloseGap"); }
		}

		public static string EditingUIStoryboardMenuItemDetect
		{
			get { return GetString("EditingUI.StoryboardMenuItemDetect"); }
		}

		public static string EditingUIStoryboardMenuItemSceneDetect
		{
			get { return GetString("EditingUI.StoryboardMenuItemSceneDetect"); }
		}

		public static string EditingUIStoryboardMenuItemCommercialDetect
		{
			get { return GetString("EditingUI.StoryboardMenuItemCommercialDetect"); }
		}

		public static string EditingUIStoryboardMenuItemMusicDetect
		{
			get { return GetString("EditingUI.StoryboardMenuItemMusicDetect"); }
		}

		public static string EditingUIStoryboardMenuItemLabel
		{
			get { return GetString("EditingUI.StoryboardMenuItemLabel"); }
		}

		public static string EditingUIStoryboardMenuItemSetDuration
		{
			get { return GetString("EditingUI.StoryboardMenuItemSetDuration"); }
		}

		/// <summary>
		/// A separate entry from EditingUIStoryboardMenuItemSetDuration. No text is combined here,
		/// so the longer label must be written out in full in the resource file.
		/// </summary>
		public static string EditingUIStoryboardMenuItemSetDurationForAllPictures
		{
			get { return GetString("EditingUI.StoryboardMenuItemSetDurationForAllPictures"); }
		}

		public static string EditingUIStoryboardMenuItemFade
		{
			get { return GetString("EditingUI.StoryboardMenuItemFade"); }
		}

		public static string EditingUIStoryboardMenuItemFadeIn
		{
			get { return GetString("EditingUI.StoryboardMenuItemFadeIn"); }
		}

		public static string EditingUIStoryboardMenuItemFadeOut
		{
			get { return GetString("EditingUI.StoryboardMenuItemFadeOut"); }
		}

		public static string EditingUIStoryboardMenuItemDeleteTransition
		{
			get { return GetString("EditingUI.StoryboardMenuItemDeleteTransition"); }
		}

		public static string EditingUIStoryboardMenuItemSetTransitionForAllClips
		{
			get { return GetString("EditingUI.StoryboardMenuItemSetTransitionForAllClips"); }
		}

		/// <summary>
		/// The four Apply...Transition getters read four distinct keys, covering selected or random
		/// transitions applied to all or to empty clips; the class does not build them from shared
		/// parts.
		/// </summary>
		public static string EditingUIStoryboardMenuItemApplySelectedTransitionToAllClips
		{
			get { return GetString("EditingUI.StoryboardMenuItemApplySelectedTransitionToAllClips"); }
		}

		public static string EditingUIStoryboardMenuItemApplySelectedTransitionToEmptyClips
		{
			get { return GetString("EditingUI.StoryboardMenuItemApplySelectedTransitionToEmptyClips"); }
		}

		public static string EditingUIStoryboardMenuItemApplyRandomTransitionToAllClips
		{
			get { return GetString("EditingUI.StoryboardMenuItemApplyRandomTransitionToAllClips"); }
		}

		public static string EditingUIStoryboardMenuItemApplyRandomTransitionToEmptyClips
		{
			get { return GetString("EditingUI.StoryboardMenuItemApplyRandomTransitionToEmptyClips"); }
		}

		/// <summary>
		/// Resource text may hold the escape text \r\n as literal characters, which XAML does not
		/// turn into a line break, so this getter swaps each occurrence for Environment.NewLine.
		/// For example, stored text A\r\nB (six characters) becomes A, a line break and B. If the
		/// key is missing, the returned key contains no such sequence and passes through unchanged.
		/// </summary>
		public static string EditingUIQuickTimeNeed
		{
			get { return (GetString("EditingUI.QuickTimeNeed").Replace("\\r\\n", Environment.NewLine)); }
		}

		/// <summary>
		/// The singular and plural messages are separate entries. Nothing here picks one by file
		/// count; the caller decides which property to read.
		/// </summary>
		public static string EditingUIUnableImportFileFromMediaHub
		{
			get { return GetString("EditingUI.UnableImportFileFromMediaHub"); }
		}

		public static string EditingUIUnableImportFilesFromMediaHub
		{
			get { return GetString("EditingUI.UnableImportFilesFromMediaHub"); }
		}

		/// <summary>
		/// Builds one file-dialog filter string from pairs of labels and patterns. On the first
		/// read it fills fileFilterDic, appends each label from GetString followed by its pattern,
		/// and stores the joined text in editingUIEditPageFileBrowserFilter. Later reads return
		/// that stored string without new lookups, so the label text is fixed after the first call.
		/// </summary>
		public static string EditingUIEditPageFileBrowserFilter
		{
			get
			{
				// The map is filled only while it is still null, so the Add calls below run once
				// and never meet duplicate keys; Dictionary.Add throws on a duplicate.
				if (null == fileFilterDic)
				{
					fileFilterDic = new Dictionary<string, string>();
					// Each pattern segment starts and ends with a pipe, so appending label,
					// segment, label, segment gives the Label|patterns|Label|patterns layout used
					// by file-dialog filters. This all-supported list is the video, picture and
					// audio lists that follow, joined in that order.
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterAllSupportedFiles", @"|*.mpg;*.mpeg;*.mpe;*.m2p;*.m2v;*.mod;*.mp4;*.divx;*.m2ts;*.m2t;*.mts;*.ts;*.tod;*.trp;*.vob;*.avi;*.asf;*.wmv;*.flv;*.mov;*.mkv;*.wtv;*.dvr-ms;*.dv;*.dvsd;*.dat;*.3gp;*.jpg;*.jpeg;*.jif;*.png;*.bmp;*.dib;*.rle;*.gif;*.pcx;*.pbm;*.ppm;*.tif;*.tiff;*.tga;*.wmf;*.mp3;*.m4a;*.aac;*.ac3;*.wav;*.wma;*.nsla;*.ogg|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterAllSupportedVideoFiles", @"|*.mpg;*.mpeg;*.mpe;*.m2p;*.m2v;*.mod;*.mp4;*.divx;*.m2ts;*.m2t;*.mts;*.ts;*.tod;*.trp;*.vob;*.avi;*.asf;*.wmv;*.flv;*.mov;*.mkv;*.wtv;*.dvr-ms;*.dv;*.dvsd;*.dat;*.3gp|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterAllSupportedPictureFiles", @"|*.jpg;*.jpeg;*.jif;*.png;*.bmp;*.dib;*.rle;*.gif;*.pcx;*.pbm;*.ppm;*.tif;*.tiff;*.tga;*.wmf|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterAllSupportedAudioFiles", @"|*.mp3;*.m4a;*.aac;*.ac3;*.wav;*.wma;*.nsla;*.ogg|");
					// The per-format entries below repeat extensions from the group lists above.
					// Adding an extension in one place does not add it to the other.
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterMPEGVideoFiles", @"|*.mpg;*.mpeg;*.mpe;*.m2p;*.m2v;*.mod|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterMPEG4Files", @"|*.mp4;*.divx|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterMPEG2TransportStreamFiles", @"|*.m2ts;*.m2t;*.mts;*.ts;*.tod;*.trp|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterDVDFiles", @"|*.vob|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterAudioVideoInterchange", @"|*.avi|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterAdvancedSystemsFormat", @"|*.asf|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterWindowsMediaVideo", @"|*.wmv|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterFlashVideoFiles", @"|*.flv|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterQuickTimeMovie", @"|*.mov|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterMatroskaFiles", @"|*.mkv|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterMicrosoftdvrmsFiles", @"|*.dvr-ms|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterDVFiles", @"|*.dv;*.dvsd|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterVCDFiles", @"|*.dat|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterJPEGFileInterchangeFormat", @"|*.jpg;*.jpeg;*.jif|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterPortableNetworkGraphics", @"|*.png|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterWindowsBitmap", @"|*.bmp;*.dib;*.rle|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterCompuServeGIF", @"|*.gif|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterPCPaintbrushFileFormat", @"|*.pcx|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterPortableBitmap", @"|*.pbm|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterPortablePixmap", @"|*.ppm|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterTaggedImageFileFormat", @"|*.tif;*.tiff|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterTruevisionTarga", @"|*.tga|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterWindowsMetafile", @"|*.wmf|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterMPEGLayerIIIAudio", @"|*.mp3|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterMPEG4AudioFiles", @"|*.m4a;*.aac|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterDolbyDigital2", @"|*.ac3|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterMicrosoftWaveFiles", @"|*.wav|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterWindowsMediaAudio", @"|*.wma|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterEllemexSeamlessAudioFiles", @"|*.nsla|");
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterOggVorbisFiles", @"|*.ogg|");
					// The last segment has no trailing pipe, so the joined filter ends with "*.*".
					// A trailing pipe would leave an unpaired empty label at the end of the
					// filter.
					fileFilterDic.Add("EditingUI.EditPageFileBrowserFilterAllFiles", @"|*.*");
				}

				// After the first build the string is non-empty, so this block is skipped on every
				// later read.
				if (string.IsNullOrEmpty(editingUIEditPageFileBrowserFilter))
				{
					StringBuilder temp = new StringBuilder();
					// Each pair appends the looked-up label and then the map's segment. With
					// labels L1 and L2 (or their keys, if the entries are missing), the first two
					// pairs give L1|*.mpg;...;*.ogg|L2|*.mpg;...;*.3gp|, and so on to the end. The
					// dialog lists filters in this append order; the map's insertion order has no
					// effect.
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterAllSupportedFiles"));
					// The indexer throws KeyNotFoundException if this key differs from the one
					// added to the map above, so the key strings in both blocks must match
					// exactly.
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterAllSupportedFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterAllSupportedVideoFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterAllSupportedVideoFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterAllSupportedPictureFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterAllSupportedPictureFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterAllSupportedAudioFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterAllSupportedAudioFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterMPEGVideoFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterMPEGVideoFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterMPEG4Files"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterMPEG4Files"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterMPEG2TransportStreamFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterMPEG2TransportStreamFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterDVDFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterDVDFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterAudioVideoInterchange"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterAudioVideoInterchange"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterAdvancedSystemsFormat"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterAdvancedSystemsFormat"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterWindowsMediaVideo"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterWindowsMediaVideo"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterFlashVideoFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterFlashVideoFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterQuickTimeMovie"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterQuickTimeMovie"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterMatroskaFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterMatroskaFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterMicrosoftdvrmsFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterMicrosoftdvrmsFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterDVFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterDVFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterVCDFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterVCDFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterJPEGFileInterchangeFormat"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterJPEGFileInterchangeFormat"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterPortableNetworkGraphics"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterPortableNetworkGraphics"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterWindowsBitmap"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterWindowsBitmap"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterCompuServeGIF"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterCompuServeGIF"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterPCPaintbrushFileFormat"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterPCPaintbrushFileFormat"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterPortableBitmap"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterPortableBitmap"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterPortablePixmap"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterPortablePixmap"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterTaggedImageFileFormat"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterTaggedImageFileFormat"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterTruevisionTarga"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterTruevisionTarga"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterWindowsMetafile"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterWindowsMetafile"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterMPEGLayerIIIAudio"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterMPEGLayerIIIAudio"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterMPEG4AudioFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterMPEG4AudioFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterDolbyDigital2"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterDolbyDigital2"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterMicrosoftWaveFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterMicrosoftWaveFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterWindowsMediaAudio"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterWindowsMediaAudio"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterEllemexSeamlessAudioFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterEllemexSeamlessAudioFiles"]);
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterOggVorbisFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterOggVorbisFiles"]);
					// The final pair adds the catch-all filter. Its segment has no closing pipe,
					// so anything appended after it would first need a separator.
					temp.Append(GetString("EditingUI.EditPageFileBrowserFilterAllFiles"));
					temp.Append(fileFilterDic["EditingUI.EditPageFileBrowserFilterAllFiles"]);
					// Stored so that later reads skip both the map and the GetString calls. The
					// map stays in memory but is not read again once this string is set.
					editingUIEditPageFileBrowserFilter = temp.ToString();
				}
				return editingUIEditPageFileBrowserFilter;
			}
		}

		/// <summary>
		/// A plain lookup; unlike the filter above, it is read fresh from the dictionary on every
		/// access.
		/// </summary>
		public static string EditingUIBackgroundRenderingInfo
		{
			get { return GetString("EditingUI.BackgroundRenderingInfo"); }
		}

		/// <summary>
		/// The player tooltips come from "EditingUI.ToolTip..." keys, one per control. Play and
		/// pause are separate entries, and nothing here switches between them.
		/// </summary>
		public static string EditingUIToolTipPlay
		{
			get { return GetString("EditingUI.ToolTipPlay"); }
		}

		public static string EditingUIToolTipPause
		{
			get { return GetString("EditingUI.ToolTipPause"); }
		}

		public static string EditingUIToolTipStop
		{
			get { return GetString("EditingUI.ToolTipStop"); }
		}

		public static string EditingUIToolTipPreviousEdit
		{
			get { return GetString("EditingUI.ToolTipPreviousEdit"); }
		}

		public static string EditingUIToolTipNextEdit
		{
			get { return GetString("EditingUI.ToolTipNextEdit"); }
		}

		public static string EditingUIToolTipPreviousFrame
		{
			get { return GetString("EditingUI.ToolTipPreviousFrame"); }
		}

		public static string EditingUIToolTipNextFrame
		{
			get { return GetString("EditingUI.ToolTipNextFrame"); }
		}

		public static string EditingUIUnGroupPip
		{
			get { return GetString("EditingUI.UnGroupPip"); }
		}

		public static string EditingUIUnableInsertPiPObjects
		{
			get { return GetString("EditingUI.UnableInsertPiPObjects"); }
		}

		/// <summary>
		/// The key is matched exactly, including its spelling "MessageSnapshorFail". Changing the
		/// spelling in only the getter or only the resource file would make this return the key.
		/// </summary>
		public static string EditingUIMessageSnapshorFail
		{
			get { return GetString("EditingUI.MessageSnapshorFail"); }
		}

		/// <summary>
		/// The same exact-match rule applies to "EditingUI.MessgaeSaveFileFail": the getter and the
		/// resource entry must keep identical spelling.
		/// </summary>
		public static string EditingUIMessgaeSaveFileFail
		{
			get { return GetString("EditingUI.MessgaeSaveFileFail"); }
		}

		public static string EditingUIMessageError
		{
			get { return GetString("EditingUI.MessageError"); }
		}

		/// <summary>
		/// Returns the stored text unchanged; no path, number or extension is added in this class.
		/// </summary>
		public static string EditingUISnapshotFileName
		{
			get { return GetString("EditingUI.SnapshotFileName"); }
		}

		public static string EditingUIDefaultTimelineName
		{
			get { return GetString("EditingUI.DefaultTimelineName"); }
		}

		public static string EditingUIInitializingAudioStream
		{
			get { return GetString("EditingUI.InitializingAudioStream"); }
		}

		public static string EditingUIMessageMissingDirect3D
		{
			get { return GetString("EditingUI.MessageMissingDirect3D"); }
		}

		public static string EditingUIMessageDeleteAssets
		{
			get { return GetString("EditingUI.MessageDeleteAssets"); }
		}

		/// <summary>
		/// ProjectSettingChanged, TimelineSettingChanged and TLSettingNotCompatible are three
		/// separate messages, and none of them is formatted or combined here.
		/// </summary>
		public static string EditingUIMessageProjectSettingChanged
		{
			get { return GetString("EditingUI.MessageProjectSettingChanged"); }
		}

		public static string EditingUIMessageTimelineSettingChanged
		{
			get { return GetString("EditingUI.MessageTimelineSettingChanged"); }
		}

		public static string EditingUIMessageTLSettingNotCompatible
		{
			get { return GetString("EditingUI.MessageTLSettingNotCompatible"); }
		}

		public static string EditingUIMessageNotEnoughHandlingLength
		{
			get { return GetString("EditingUI.MessageNotEnoughHandlingLength"); }
		}

		public static string EditingUIMessageOverwritePip
		{
			get { return GetString("EditingUI.MessageOverwritePip"); }
		}

		/// <summary>
		/// Applies the same replacement of literal \r\n with Environment.NewLine as the earlier
		/// multi-line message; text without that sequence is returned unchanged.
		/// </summary>
		public static string EditingUIMessageUnlinkAndDelete
		{
			get { return (GetString("EditingUI.MessageUnlinkAndDelete").Replace("\\r\\n", Environment.NewLine)); }
		}

		/// <summary>
		/// The third getter in this group to replace \r\n. The other message getters around it
		/// return text as stored, so a line break written as \r\n in their entries would show as
		/// those characters.
		/// </summary>
		public static string EditingUIMessageLinkedAudioDelete
		{
			get { return (GetString("EditingUI.MessageLinkedAudioDelete").Replace("\\r\\n", Environment.NewLine)); }
		}

		public static string EditingUICannotApplyTheme
		{
			get { return GetString("EditingUI.CannotApplyTheme"); }
		}

		/// <summary>
		/// Reads "Vision.ApplicationName", a key outside the EditingUI prefix that the property
		/// name suggests, so its text follows the application name entry.
		/// </summary>
		public static string EditingUIDialogEllemexVision
		{
			get { return GetString("Vision.ApplicationName"); }
		}

		/// <summary>
		/// PAL, NTSC and VideoFormatCustom read separate entries. The class returns labels only and
		/// holds no mapping to any format setting.
		/// </summary>
		public static string EditingUIPAL
		{
			get { return GetString("EditingUI.PAL"); }
		}

		public static string EditingUINTSC
		{
			get { return GetString("EditingUI.NTSC"); }
		}

		public static string EditingUIVideoFormatCustom
		{
			get { return GetString("EditingUI.VideoFormatCustom"); }
		}

		public static string EditingUIDurationSettingSeconds
		{
			get { return GetString("EditingUI.DurationSettingSeconds"); }
		}

		/// <summary>
		/// The underscores in keys such as "EditingUI.PixelNameD1_2_3" are part of the key text and
		/// must appear identically in the resource file; nothing here parses them.
		/// </summary>
		public static string EditingUIPixelNameSquare
		{
			get { return GetString("EditingUI.PixelNameSquare"); }
		}

		public static string EditingUIPixelNameHD
		{
			get { return GetString("EditingUI.PixelNameHD"); }
		}

		public static string EditingUIPixelNameD1S
		{
			get { return GetString("EditingUI.PixelNameD1S"); }
		}

		public static string EditingUIPixelNameD1W
		{
			get { return GetString("EditingUI.PixelNameD1W"); }
		}

		public static string EditingUIPixelNameD1_2_3
		{
			get { return GetString("EditingUI.PixelNameD1_2_3"); }
		}

		public static string EditingUIPixelNameD1_1_2
		{
			get { return GetString("EditingUI.PixelNameD1_1_2"); }
		}

		public static string EditingUIPixelNameD1_1_4
		{
			get { return GetString("EditingUI.PixelNameD1_1_4"); }
		}

		/// <summary>
		/// The words mono, stereo and surround exist in several places: the AudioChannel and
		/// Caption keys here, and PreTrim.Mono and PreTrim.Stereo later. Each is a separate entry,
		/// so the same word can read differently on different screens.
		/// </summary>
		public static string EditingUIAudioChannelMono
		{
			get { return GetString("EditingUI.AudioChannelMono"); }
		}

		public static string EditingUIAudioChannelStereo
		{
			get { return GetString("EditingUI.AudioChannelStereo"); }
		}

		public static string EditingUIAudioChannelSurround
		{
			get { return GetString("EditingUI.AudioChannelSurround"); }
		}

		public static string EditingUICaptionMono
		{
			get { return GetString("EditingUI.CaptionMono"); }
		}

		public static string EditingUICaptionStereo
		{
			get { return GetString("EditingUI.CaptionStereo"); }
		}

		public static string EditingUICaptionSurround
		{
			get { return GetString("EditingUI.CaptionSurround"); }
		}

		/// <summary>
		/// SettingNotes and its D1 and HD variants are independent entries; no variant text is
		/// appended to the base note here.
		/// </summary>
		public static string EditingUISettingNotes
		{
			get { return GetString("EditingUI.SettingNotes"); }
		}

		public static string EditingUISettingNotesD1
		{
			get { return GetString("EditingUI.SettingNotesD1"); }
		}

		public static string EditingUISettingNotesHDFull
		{
			get { return GetString("EditingUI.SettingNotesHDFull"); }
		}

		public static string EditingUISettingNotesHDBasic
		{
			get { return GetString("EditingUI.SettingNotesHDBasic"); }
		}

		public static string EditingUISettingNotesHDNormal
		{
			get { return GetString("EditingUI.SettingNotesHDNormal"); }
		}

		/// <summary>
		/// The movie type labels are plain lookups and the class keeps no list of them. Adding a
		/// type means adding a getter here and a matching entry in the resource file.
		/// </summary>
		public static string EditingUIMovieTypeVCD
		{
			get { return GetString("EditingUI.MovieTypeVCD"); }
		}

		public static string EditingUIMovieTypeSVCD
		{
			get { return GetString("EditingUI.MovieTypeSVCD"); }
		}

		public static string EditingUIMovieTypeDVDVideo
		{
			get { return GetString("EditingUI.MovieTypeDVDVideo"); }
		}

		public static string EditingUIMovieTypeMiniDVD
		{
			get { return GetString("EditingUI.MovieTypeMiniDVD"); }
		}

		public static string EditingUIMovieTypeDVDVFR
		{
			get { return GetString("EditingUI.MovieTypeDVDVFR"); }
		}

		public static string EditingUIMovieTypeDVDVR
		{
			get { return GetString("EditingUI.MovieTypeDVDVR"); }
		}

		public static string EditingUIMovieTypeAVCHD
		{
			get { return GetString("EditingUI.MovieTypeAVCHD"); }
		}

		public static string EditingUIMovieTypeBDMV
		{
			get { return GetString("EditingUI.MovieTypeBDMV"); }
		}

		/// <summary>
		/// Resolution labels are returned as stored; no dimensions or aspect values are computed in
		/// this class.
		/// </summary>
		public static string EditingUIResolutionHDBasic
		{
			get { return GetString("EditingUI.ResolutionHDBasic"); }
		}

		public static string EditingUIResolutionHDNormal
		{
			get { return GetString("EditingUI.ResolutionHDNormal"); }
		}

		public static string EditingUIResolutionFullHD
		{
			get { return GetString("EditingUI.ResolutionFullHD"); }
		}

		public static string EditingUIResolutionTVStandard
		{
			get { return GetString("EditingUI.ResolutionTVStandard"); }
		}

		public static string EditingUIResolutionTVWidescreen
		{
			get { return GetString("EditingUI.ResolutionTVWidescreen"); }
		}

		public static string EditingUIResolutionCustom
		{
			get { return GetString("EditingUI.ResolutionCustom"); }
		}

		/// <summary>
		/// The ...String getters up to EditingUIHertzString return their entries without
		/// formatting. No String.Format is applied in this class, so any placeholders in the text
		/// are left for the caller.
		/// </summary>
		public static string EditingUIVideoFormatString
		{
			get { return GetString("EditingUI.VideoFormatString"); }
		}

		public static string EditingUIFrameRateString
		{
			get { return GetString("EditingUI.FrameRateString"); }
		}

        public static string EditingUIResolutionString
		{
            get { return GetString("EditingUI.ResolutionString"); }
		}

		public static string EditingUIPixelAspectRatioString
		{
			get { return GetString("EditingUI.PixelAspectRatioString"); }
		}

		public static string EditingUIChannelsString
		{
			get { return GetString("EditingUI.ChannelsString"); }
		}

		public static string EditingUISampleRateString
		{
			get { return GetString("EditingUI.SampleRateString"); }
		}

		public static string EditingUIHertzString
		{
			get { return GetString("EditingUI.HertzString"); }
		}

        /// <summary>
        /// SettingCompliant, TheEnd and CreatedWith are plain lookups whose keys equal their names
        /// after the EditingUI prefix.
        /// </summary>
        public static string EditingUISettingCompliant
        {
            get { return GetString("EditingUI.SettingCompliant"); }
        }

        public static string EditingUITheEnd
        {
            get { return GetString("EditingUI.TheEnd"); }
        }

        public static string EditingUICreatedWith
        {
            get { return GetString("EditingUI.CreatedWith"); }
        }

        /// <summary>
        /// Reads the same key as EditingUIDialogEllemexVision.
        /// </summary>
        public static string VisionApplicationName
        {
            get { return GetString("Vision.ApplicationName"); }
        }

        public static string EditingUIApplyingTheme
        {
            get { return GetString("EditingUI.ApplyingTheme"); }
        }

		/// <summary>
		/// The clip marker menu getters read "EditingUI.Menu..." keys. The group label and the set,
		/// previous, next, delete and delete all items are each a separate entry.
		/// </summary>
		public static string EditingUIMenuClipMarker
		{
			get { return GetString("EditingUI.MenuClipMarker"); }
		}

		public static string EditingUIMenuSetClipMarker
		{
			get { return GetString("EditingUI.MenuSetClipMarker"); }
		}

		public static string EditingUIMenuPreviousClipMarker
		{
			get { return GetString("EditingUI.MenuPreviousClipMarker"); }
		}

		public static string EditingUIMenuNextClipMarker
		{
			get { return GetString("EditingUI.MenuNextClipMarker"); }
		}

		public static string EditingUIMenuDeleteClipMarker
		{
			get { return GetString("EditingUI.MenuDeleteClipMarker"); }
		}

		public static string EditingUIMenuDeleteAllClipMarker
		{
			get { return GetString("EditingUI.MenuDeleteAllClipMarker"); }
		}

		/// <summary>
		/// Reads "EditingUI.AddToFavorites", without the Menu part of the property name, so
		/// searching the resource file for the property name's suffix will not find it.
		/// </summary>
		public static string EditingUIMenuAddToFavorites
		{
			get { return GetString("EditingUI.AddToFavorites"); }
		}

		public static string EditingUIMovieOptions
		{
			get { return GetString("EditingUI.MovieOptions"); }
		}

		/// <summary>
		/// Each country getter reads "EditingUI.Country_" plus the property suffix, underscores
		/// included; for example EditingUICountry_Viet_Nam reads "EditingUI.Country_Viet_Nam". The
		/// getters are not in alphabetical order and the class offers no list of them, so any
		/// consumer has to name each property itself.
		/// </summary>
		public static string EditingUICountry_Saudi_Arabia
		{
			get { return GetString("EditingUI.Country_Saudi_Arabia"); }
		}

		public static string EditingUICountry_Bulgaria
		{
			get { return GetString("EditingUI.Country_Bulgaria"); }
		}

		public static string EditingUICountry_Czech_Republic
		{
			get { return GetString("EditingUI.Country_Czech_Republic"); }
		}

		public static string EditingUICountry_Denmark
		{
			get { return GetString("EditingUI.Country_Denmark"); }
		}

		public static string EditingUICountry_Germany
		{
			get { return GetString("EditingUI.Country_Germany"); }
		}

		public static string EditingUICountry_Greece
		{
			get { return GetString("EditingUI.Country_Greece"); }
		}

		public static string EditingUICountry_Spain
		{
			get { return GetString("EditingUI.Country_Spain"); }
		}

		public static string EditingUICountry_Finland
		{
			get { return GetString("EditingUI.Country_Finland"); }
		}

		public static string EditingUICountry_France
		{
			get { return GetString("EditingUI.Country_France"); }
		}

		public static string EditingUICountry_Israel
		{
			get { return GetString("EditingUI.Country_Israel"); }
		}

		public static string EditingUICountry_Hungary
		{
			get { return GetString("EditingUI.Country_Hungary"); }
		}

		public static string EditingUICountry_Iceland
		{
			get { return GetString("EditingUI.Country_Iceland"); }
		}

		public static string EditingUICountry_Italy
		{
			get { return GetString("EditingUI.Country_Italy"); }
		}

		public static string EditingUICountry_Netherlands
		{
			get { return GetString("EditingUI.Country_Netherlands"); }
		}

		public static string EditingUICountry_Norway
		{
			get { return GetString("EditingUI.Country_Norway"); }
		}

		public static string EditingUICountry_Poland
		{
			get { return GetString("EditingUI.Country_Poland"); }
		}

		public static string EditingUICountry_Brazil
		{
			get { return GetString("EditingUI.Country_Brazil"); }
		}

		public static string EditingUICountry_Romania
		{
			get { return GetString("EditingUI.Country_Romania"); }
		}

		public static string EditingUICountry_Russia
		{
			get { return GetString("EditingUI.Country_Russia"); }
		}

		public static string EditingUICountry_Croatia
		{
			get { return GetString("EditingUI.Country_Croatia"); }
		}

		public static string EditingUICountry_Slovakia
		{
			get { return GetString("EditingUI.Country_Slovakia"); }
		}

		public static string EditingUICountry_Albania
		{
			get { return GetString("EditingUI.Country_Albania"); }
		}

		public static string EditingUICountry_Sweden
		{
			get { return GetString("EditingUI.Country_Sweden"); }
		}

		public static string EditingUICountry_Thailand
		{
			get { return GetString("EditingUI.Country_Thailand"); }
		}

		public static string EditingUICountry_Turkey
		{
			get { return GetString("EditingUI.Country_Turkey"); }
		}

		public static string EditingUICountry_Pakistan
		{
			get { return GetString("EditingUI.Country_Pakistan"); }
		}

		public static string EditingUICountry_Indonesia
		{
			get { return GetString("EditingUI.Country_Indonesia"); }
		}

		public static string EditingUICountry_Ukraine
		{
			get { return GetString("EditingUI.Country_Ukraine"); }
		}

		public static string EditingUICountry_Belarus
		{
			get { return GetString("EditingUI.Country_Belarus"); }
		}

		public static string EditingUICountry_Slovenia
		{
			get { return GetString("EditingUI.Country_Slovenia"); }
		}

		public static string EditingUICountry_Estonia
		{
			get { return GetString("EditingUI.Country_Estonia"); }
		}

		public static string EditingUICountry_Latvia
		{
			get { return GetString("EditingUI.Country_Latvia"); }
		}

		public static string EditingUICountry_Lithuania
		{
			get { return GetString("EditingUI.Country_Lithuania"); }
		}

		public static string EditingUICountry_Iran
		{
			get { return GetString("EditingUI.Country_Iran"); }
		}

		public static string EditingUICountry_Viet_Nam
		{
			get { return GetString("EditingUI.Country_Viet_Nam"); }
		}

		public static string EditingUICountry_Armenia
		{
			get { return GetString("EditingUI.Country_Armenia"); }
		}

		public static string EditingUICountry_Azerbaijan
		{
			get { return GetString("EditingUI.Country_Azerbaijan"); }
		}

		public static string EditingUICountry_Macedonia
		{
			get { return GetString("EditingUI.Country_Macedonia"); }
		}

		public static string EditingUICountry_South_Africa
		{
			get { return GetString("EditingUI.Country_South_Africa"); }
		}

		public static string EditingUICountry_Georgia
		{
			get { return GetString("EditingUI.Country_Georgia"); }
		}

		public static string EditingUICountry_Faeroe_Islands
		{
			get { return GetString("EditingUI.Country_Faeroe_Islands"); }
		}

		public static string EditingUICountry_Malaysia
		{
			get { return GetString("EditingUI.Country_Malaysia"); }
		}

		public static string EditingUICountry_Kazakstan
		{
			get { return GetString("EditingUI.Country_Kazakstan"); }
		}

		public static string EditingUICountry_Kenya
		{
			get { return GetString("EditingUI.Country_Kenya"); }
		}

		public static string EditingUICountry_Uzbekistan
		{
			get { return GetString("EditingUI.Country_Uzbekistan"); }
		}

		public static string EditingUICountry_Tatarstan
		{
			get { return GetString("EditingUI.Country_Tatarstan"); }
		}

		public static string EditingUICountry_India
		{
			get { return GetString("EditingUI.Country_India"); }
		}

		public static string EditingUICountry_Iraq
		{
			get { return GetString("EditingUI.Country_Iraq"); }
		}

		public static string EditingUICountry_China_Peoples_Republic
		{
			get { return GetString("EditingUI.Country_China_Peoples_Republic"); }
		}

		public static string EditingUICountry_Switzerland
		{
			get { return GetString("EditingUI.Country_Switzerland"); }
		}

		public static string EditingUICountry_United_Kingdom
		{
			get { return GetString("EditingUI.Country_United_Kingdom"); }
		}

		public static string EditingUICountry_Belgium
		{
			get { return GetString("EditingUI.Country_Belgium"); }
		}

		public static string EditingUICountry_Portugal
		{
			get { return GetString("EditingUI.Country_Portugal"); }
		}

		public static string EditingUICountry_Serbia
		{
			get { return GetString("EditingUI.Country_Serbia"); }
		}

		public static string EditingUICountry_Brunei
		{
			get { return GetString("EditingUI.Country_Brunei"); }
		}

		public static string EditingUICountry_Egypt
		{
			get { return GetString("EditingUI.Country_Egypt"); }
		}

		public static string EditingUICountry_China_Hong_Kong
		{
			get { return GetString("EditingUI.Country_China_Hong_Kong"); }
		}

		public static string EditingUICountry_Austria
		{
			get { return GetString("EditingUI.Country_Austria"); }
		}

		public static string EditingUICountry_Australia
		{
			get { return GetString("EditingUI.Country_Australia"); }
		}

		public static string EditingUICountry_Libya
		{
			get { return GetString("EditingUI.Country_Libya"); }
		}

		public static string EditingUICountry_Singapore
		{
			get { return GetString("EditingUI.Country_Singapore"); }
		}

		public static string EditingUICountry_Luxembourg
		{
			get { return GetString("EditingUI.Country_Luxembourg"); }
		}

		public static string EditingUICountry_Algeria
		{
			get { return GetString("EditingUI.Country_Algeria"); }
		}

		public static string EditingUICountry_China_Macau
		{
			get { return GetString("EditingUI.Country_China_Macau"); }
		}

		public static string EditingUICountry_Liechtenstein
		{
			get { return GetString("EditingUI.Country_Liechtenstein"); }
		}

		public static string EditingUICountry_New_Zealand
		{
			get { return GetString("EditingUI.Country_New_Zealand"); }
		}

		public static string EditingUICountry_Morocco
		{
			get { return GetString("EditingUI.Country_Morocco"); }
		}

		public static string EditingUICountry_Ireland
		{
			get { return GetString("EditingUI.Country_Ireland"); }
		}

		public static string EditingUICountry_Monaco
		{
			get { return GetString("EditingUI.Country_Monaco"); }
		}

		public static string EditingUICountry_Tunisia
		{
			get { return GetString("EditingUI.Country_Tunisia"); }
		}

		public static string EditingUICountry_Oman
		{
			get { return GetString("EditingUI.Country_Oman"); }
		}

		public static string EditingUICountry_Yemen
		{
			get { return GetString("EditingUI.Country_Yemen"); }
		}

		public static string EditingUICountry_Syria
		{
			get { return GetString("EditingUI.Country_Syria"); }
		}

		public static string EditingUICountry_Jordan
		{
			get { return GetString("EditingUI.Country_Jordan"); }
		}

		public static string EditingUICountry_Argentina
		{
			get { return GetString("EditingUI.Country_Argentina"); }
		}

		public static string EditingUICountry_Lebanon
		{
			get { return GetString("EditingUI.Country_Lebanon"); }
		}

		public static string EditingUICountry_Zimbabwe
		{
			get { return GetString("EditingUI.Country_Zimbabwe"); }
		}

		public static string EditingUICountry_Kuwait
		{
			get { return GetString("EditingUI.Country_Kuwait"); }
		}

		/// <summary>
		/// The trailing underscore in "EditingUI.Country_U_A_E_" is part of the key. Dropping it on
		/// either side breaks the match, and the key text is shown.
		/// </summary>
		public static string EditingUICountry_U_A_E_
		{
			get { return GetString("EditingUI.Country_U_A_E_"); }
		}

		public static string EditingUICountry_Bahrain
		{
			get { return GetString("EditingUI.Country_Bahrain"); }
		}

		public static string EditingUICountry_Paraguay
		{
			get { return GetString("EditingUI.Country_Paraguay"); }
		}

		public static string EditingUICountry_Qatar
		{
			get { return GetString("EditingUI.Country_Qatar"); }
		}

		public static string EditingUICountry_El_Salvador
		{
			get { return GetString("EditingUI.Country_El_Salvador"); }
		}

		public static string EditingUICountry_Taiwan
		{
			get { return GetString("EditingUI.Country_Taiwan"); }
		}

		/// <summary>
		/// The country getters keep the same key form through EditingUICountry_Puerto_Rico, the
		/// last getter in this region.
		/// </summary>
		public static string EditingUICountry_United_States
		{
			get { return GetString("EditingUI.Country_United_States"); }
		}

		public static string EditingUICountry_Japan
		{
			get { return GetString("EditingUI.Country_Japan"); }
		}

		public static string EditingUICountry_Korea
		{
			get { return GetString("EditingUI.Country_Korea"); }
		}

		public static string EditingUICountry_Mexico
		{
			get { return GetString("EditingUI.Country_Mexico"); }
		}

		public static string EditingUICountry_Canada
		{
			get { return GetString("EditingUI.Country_Canada"); }
		}

		public static string EditingUICountry_Guatemala
		{
			get { return GetString("EditingUI.Country_Guatemala"); }
		}

		public static string EditingUICountry_Costa_Rica
		{
			get { return GetString("EditingUI.Country_Costa_Rica"); }
		}

		public static string EditingUICountry_Panama
		{
			get { return GetString("EditingUI.Country_Panama"); }
		}

		public static string EditingUICountry_Dominican_Republic
		{
			get { return GetString("EditingUI.Country_Dominican_Republic"); }
		}

		public static string EditingUICountry_Jamaica
		{
			get { return GetString("EditingUI.Country_Jamaica"); }
		}

		public static string EditingUICountry_Venezuela
		{
			get { return GetString("EditingUI.Country_Venezuela"); }
		}

		public static string EditingUICountry_Colombia
		{
			get { return GetString("EditingUI.Country_Colombia"); }
		}

		public static string EditingUICountry_Belize
		{
			get { return GetString("EditingUI.Country_Belize"); }
		}

		public static string EditingUICountry_Peru
		{
			get { return GetString("EditingUI.Country_Peru"); }
		}

		public static string EditingUICountry_Trinidad
		{
			get { return GetString("EditingUI.Country_Trinidad"); }
		}

		public static string EditingUICountry_Ecuador
		{
			get { return GetString("EditingUI.Country_Ecuador"); }
		}

		public static string EditingUICountry_Philippines
		{
			get { return GetString("EditingUI.Country_Philippines"); }
		}

		public static string EditingUICountry_Chile
		{
			get { return GetString("EditingUI.Country_Chile"); }
		}

		public static string EditingUICountry_Uruguay
		{
			get { return GetString("EditingUI.Country_Uruguay"); }
		}

		public static string EditingUICountry_Bolivia
		{
			get { return GetString("EditingUI.Country_Bolivia"); }
		}

		public static string EditingUICountry_Honduras
		{
			get { return GetString("EditingUI.Country_Honduras"); }
		}

		public static string EditingUICountry_Nicaragua
		{
			get { return GetString("EditingUI.Country_Nicaragua"); }
		}

		public static string EditingUICountry_Puerto_Rico
		{
			get { return GetString("EditingUI.Country_Puerto_Rico"); }
		}
		#endregion

		#region AssetsManager

		/// <summary>
		/// AssetsManager getters read keys with the "AssetsManager." prefix plus the rest of the
		/// property name. The Category entries here are separate from the ...CategoryName entries
		/// in the later region, even where the words overlap.
		/// </summary>
		public static string AssetsManagerCategoryEffect
		{
			get { return GetString("AssetsManager.CategoryEffect"); }
		}

		public static string AssetsManagerCategoryAudioEffect
		{
			get { return GetString("AssetsManager.CategoryAudioEffect"); }
		}

		public static string AssetsManagerCategoryVideoEffect
		{
			get { return GetString("AssetsManager.CategoryVideoEffect"); }
		}

		public static string AssetsManagerCategoryTextEffect
		{
			get { return GetString("AssetsManager.CategoryTextEffect"); }
		}

		public static string AssetsManagerCategoryTransition
		{
			get { return GetString("AssetsManager.CategoryTransition"); }
		}

		public static string AssetsManagerCategoryAudioTransition
		{
			get { return GetString("AssetsManager.CategoryAudioTransition"); }
		}

		public static string AssetsManagerCategoryVideoTransition
		{
			get { return GetString("AssetsManager.CategoryVideoTransition"); }
		}

		public static string AssetsManagerCategoryGraphics
		{
			get { return GetString("AssetsManager.CategoryGraphics"); }
		}

		public static string AssetsManagerCategoryMediaFile
		{
			get { return GetString("AssetsManager.CategoryMediaFile"); }
		}

		public static string AssetsManagerCategoryMovieWizard
		{
			get { return GetString("AssetsManager.CategoryMovieWizard"); }
		}

		public static string AssetsManagerCategoryMusic
		{
			get { return GetString("AssetsManager.CategoryMusic"); }
		}

		public static string AssetsManagerCategorySampleFile
		{
			get { return GetString("AssetsManager.CategorySampleFile"); }
		}

		/// <summary>
		/// The four EditPageMediaFile group names are distinct entries, and none is built from
		/// another.
		/// </summary>
		public static string AssetsManagerEditPageMediaFileMyMediaFilesGroupName
		{
			get { return GetString("AssetsManager.EditPageMediaFileMyMediaFilesGroupName"); }
		}

		public static string AssetsManagerEditPageMediaFileSampleVideosGroupName
		{
			get { return GetString("AssetsManager.EditPageMediaFileSampleVideosGroupName"); }
		}

		public static string AssetsManagerEditPageMediaFileSnapshotsGroupName
		{
			get { return GetString("AssetsManager.EditPageMediaFileSnapshotsGroupName"); }
		}

		public static string AssetsManagerEditPageMediaFileTopGroupName
		{
			get { return GetString("AssetsManager.EditPageMediaFileTopGroupName"); }
		}

		/// <summary>
		/// GroupAll and GroupFavorites are separate from FilterByAll and FilterByMyFavorites
		/// further down, so the two places can show different text.
		/// </summary>
		public static string AssetsManagerGroupAll
		{
			get { return GetString("AssetsManager.GroupAll"); }
		}

		public static string AssetsManagerGroupFavorites
		{
			get { return GetString("AssetsManager.GroupFavorites"); }
		}

		/// <summary>
		/// The digit in "AssetsManager.GroupTransitionPack1" is part of the key; no numbering is
		/// generated here.
		/// </summary>
		public static string AssetsManagerGroupTransitionPack1
		{
			get { return GetString("AssetsManager.GroupTransitionPack1"); }
		}

		public static string AssetsManagerGroupAudioFile
		{
			get { return GetString("AssetsManager.GroupAudioFile"); }
		}

		public static string AssetsManagerGroupPictureFile
		{
			get { return GetString("AssetsManager.GroupPictureFile"); }
		}

		public static string AssetsManagerGroupVideoFile
		{
			get { return GetString("AssetsManager.GroupVideoFile"); }
		}

		/// <summary>
		/// SubClip and the later SubClipDefaultName read different keys, and neither text is
		/// derived from the other.
		/// </summary>
		public static string AssetsManagerSubClip
		{
			get { return GetString("AssetsManager.SubClip"); }
		}
		#endregion

		#region PreTrim

		/// <summary>
		/// The PreTrim getters drop the prefix from their property names: Trim reads "PreTrim.Trim"
		/// and FileName reads "PreTrim.FileName". The names are therefore short and generic.
		/// </summary>
		public static string Trim
		{
			get { return GetString("PreTrim.Trim"); }
		}

		/// <summary>
		/// Reads "PreTrim.PreTrimWarn", which does not end in the property's last word, Warning; it
		/// is the key string, not the property name, that must match the resource file.
		/// </summary>
		public static string PreTrimWarning
		{
			get { return GetString("PreTrim.PreTrimWarn"); }
		}

		public static string OverwriteButton
		{
			get { return GetString("PreTrim.OverwriteButton"); }
		}

		public static string MoveButton
		{
			get { return GetString("PreTrim.MoveButton"); }
		}

		public static string FileName
		{
			get { return GetString("PreTrim.FileName"); }
		}

		/// <summary>
		/// Inside this class the simple name Path refers to this property, so code added here that
		/// needs System.IO.Path must qualify it in full.
		/// </summary>
		public static string Path
		{
			get { return GetString("PreTrim.Path"); }
		}

		public static string FileSize
		{
			get { return GetString("PreTrim.FileSize"); }
		}

		public static string ModifiedDate
		{
			get { return GetString("PreTrim.ModifiedDate"); }
		}

		/// <summary>
		/// VideoFormat, FrameRate, PixelAspectRatio and SampleRate read PreTrim keys, while
		/// EditingUIVideoFormatString, EditingUIFrameRateString and similar getters read EditingUI
		/// keys; each pair is two separate entries.
		/// </summary>
		public static string VideoFormat
		{
			get { return GetString("PreTrim.VideoFormat"); }
		}

		public static string Duration
		{
			get { return GetString("PreTrim.Duration"); }
		}

		public static string MovieSize
		{
			get { return GetString("PreTrim.MovieSize"); }
		}

		public static string AspectRatio
		{
			get { return GetString("PreTrim.AspectRatio"); }
		}

		public static string FrameRate
		{
			get { return GetString("PreTrim.FrameRate"); }
		}

		public static string PixelAspectRatio
		{
			get { return GetString("PreTrim.PixelAspectRatio"); }
		}

		public static string SampleFormat
		{
			get { return GetString("PreTrim.SampleFormat"); }
		}

		public static string Bitrate
		{
			get { return GetString("PreTrim.Bitrate"); }
		}

		public static string AudioFormat
		{
			get { return GetString("PreTrim.AudioFormat"); }
		}

		public static string SampleRate
		{
			get { return GetString("PreTrim.SampleRate"); }
		}

		public static string Channel
		{
			get { return GetString("PreTrim.Channel"); }
		}

		public static string ImageFormat
		{
			get { return GetString("PreTrim.ImageFormat"); }
		}

		public static string PictureSize
		{
			get { return GetString("PreTrim.PictureSize"); }
		}

		public static string BitDepth
		{
			get { return GetString("PreTrim.BitDepth"); }
		}

		/// <summary>
		/// Interlaced and Progressive are two entries; the class does not choose between them from
		/// any scan setting.
		/// </summary>
		public static string Interlaced
		{
			get { return GetString("PreTrim.Interlaced"); }
		}

		public static string Progressive
		{
			get { return GetString("PreTrim.Progressive"); }
		}

		/// <summary>
		/// Just another lookup; if the "PreTrim.Unknown" entry itself is missing, callers get the
		/// key "PreTrim.Unknown".
		/// </summary>
		public static string Unknown
		{
			get { return GetString("PreTrim.Unknown"); }
		}

		/// <summary>
		/// ChannelNumber, Mono and Stereo are separate entries; no channel count is turned into
		/// text here.
		/// </summary>
		public static string ChannelNumber
		{
			get { return GetString("PreTrim.ChannelNumber"); }
		}

		public static string Mono
		{
			get { return GetString("PreTrim.Mono"); }
		}

		public static string Stereo
		{
			get { return GetString("PreTrim.Stereo"); }
		}

		/// <summary>
		/// PreTrimVideo, PreTrimAudio and PreTrimPicture read "PreTrim.Video", "PreTrim.Audio" and
		/// "PreTrim.Picture". Here the PreTrim in the name stands for the key prefix, unlike the
		/// unprefixed PreTrim getters above.
		/// </summary>
		public static string PreTrimVideo
		{
			get { return GetString("PreTrim.Video"); }
		}

		public static string PreTrimAudio
		{
			get { return GetString("PreTrim.Audio"); }
		}

		public static string PreTrimPicture
		{
			get { return GetString("PreTrim.Picture"); }
		}

		public static string MetaData
		{
			get { return GetString("PreTrim.MetaData"); }
		}

		public static string Length
		{
			get { return GetString("PreTrim.Length"); }
		}

		public static string Preview
		{
			get { return GetString("PreTrim.Preview"); }
		}

		public static string MakeSubClips
		{
			get { return GetString("PreTrim.MakeSubClips"); }
		}

		/// <summary>
		/// The tooltip getters in this group read "PreTrim.ToolTip..." keys and are distinct from
		/// the EditingUI player tooltips, even where the actions are similar.
		/// </summary>
		public static string ToolTipJumpToMarkIn
		{
			get { return GetString("PreTrim.ToolTipJumpToMarkIn"); }
		}

		public static string ToolTipJumpToMarkOut
		{
			get { return GetString("PreTrim.ToolTipJumpToMarkOut"); }
		}

		public static string TrimMode
		{
			get { return GetString("PreTrim.TrimMode"); }
		}

		public static string ToolTipMarkIn
		{
			get { return GetString("PreTrim.ToolTipMarkIn"); }
		}

		public static string ToolTipMarkOut
		{
			get { return GetString("PreTrim.ToolTipMarkOut"); }
		}

		public static string ToolTipSlipButton
		{
			get { return GetString("PreTrim.ToolTipSlipButton"); }
		}

		public static string ToolTipZoomIn
		{
			get { return GetString("PreTrim.ToolTipZoomIn"); }
		}

		public static string ToolTipZoomOut
		{
			get { return GetString("PreTrim.ToolTipZoomOut"); }
		}
		#endregion

		#region UI_EXPRESS_MODE

		/// <summary>
		/// Getters in this region have no prefix in their names but read "EditingUI." keys; for
		/// example ShorterWarningReason reads "EditingUI.ShorterWarningReason". Reason and Solution
		/// are two entries, not one split text.
		/// </summary>
		public static string ShorterWarningReason
		{
			get { return GetString("EditingUI.ShorterWarningReason"); }
		}

		public static string ShorterWarningSolution
		{
			get { return GetString("EditingUI.ShorterWarningSolution"); }
		}

		public static string AdvancedEditingButton
		{
			get { return GetString("EditingUI.AdvancedEditingButton"); }
		}

		public static string VideoPicture
		{
			get { return GetString("EditingUI.VideoPicture"); }
		}

		/// <summary>
		/// AdvancedEditingButton and ExpressEditingButton are two separate entries, and no toggle
		/// between them exists here.
		/// </summary>
		public static string ExpressEditingButton
		{
			get { return GetString("EditingUI.ExpressEditingButton"); }
		}

		public static string EmptyItemTip
		{
			get { return GetString("EditingUI.EmptyItemTip"); }
		}

		public static string InsufficientSpace
		{
			get { return GetString("EditingUI.InsufficientSpace"); }
		}

		/// <summary>
		/// The warning, progress and tip texts for deleting effects come from three separate keys.
		/// </summary>
		public static string EffectDeleteWarning
		{
			get { return GetString("EditingUI.EffectDeleteWarning"); }
		}

		public static string DeletingEffect
		{
			get { return GetString("EditingUI.DeletingEffect"); }
		}

		public static string DeleteEffectTip
		{
			get { return GetString("EditingUI.DeleteEffectTip"); }
		}

		/// <summary>
		/// DeleteThisClip, DeleteAllClips and DeleteAllEffect are separate from the ClipMenu and
		/// StoryboardMenuItem delete labels; editing one does not update the others.
		/// </summary>
		public static string DeleteThisClip
		{
			get { return GetString("EditingUI.DeleteThisClip"); }
		}

		public static string DeleteAllClips
		{
			get { return GetString("EditingUI.DeleteAllClips"); }
		}

		public static string DeleteAllEffect
		{
			get { return GetString("EditingUI.DeleteAllEffect"); }
		}

		public static string EllemexPIP
		{
			get { return GetString("EditingUI.EllemexPIP"); }
		}

		/// <summary>
		/// Replaces literal \r\n text with Environment.NewLine, as the message getters above do; a
		/// tooltip stored as Line1\r\nLine2 is returned as two lines.
		/// </summary>
		public static string NestedObjectToolTip
		{
			get { return GetString("EditingUI.NestedObjectToolTip").Replace("\\r\\n", Environment.NewLine); }
		}

		public static string EasyModeToAdvancedModeTip
		{
			get { return GetString("EditingUI.EasyModeToAdvancedModeTip"); }
		}

		public static string SwitchToAdvancedModeTitle
		{
			get { return GetString("EditingUI.SwitchToAdvancedModeTitle"); }
		}

		public static string SwitchToAdvancedModeTip
		{
			get { return GetString("EditingUI.SwitchToAdvancedModeTip"); }
		}

		public static string SwitchBackToEasyModeTitle
		{
			get { return GetString("EditingUI.SwitchBackToEasyModeTitle"); }
		}

		public static string SwitchBackToEasyModeQuestion
		{
			get { return GetString("EditingUI.SwitchBackToEasyModeQuestion"); }
		}

		/// <summary>
		/// This Tip is the only one of the three SwitchBackToEasyMode getters that applies the \r\n
		/// replacement; the Title and Question texts are returned exactly as stored.
		/// </summary>
		public static string SwitchBackToEasyModeTip
		{
			get { return GetString("EditingUI.SwitchBackToEasyModeTip").Replace("\\r\\n", Environment.NewLine); }
		}

		/// <summary>
		/// The key keeps the spelling "ProjectSelectorWarnning"; as with every key here, the getter
		/// and the resource entry must agree character for character.
		/// </summary>
		public static string ProjectSelectorWarnning
		{
			get { return GetString("EditingUI.ProjectSelectorWarnning"); }
		}

		public static string FormerAdvancedProjectTitle
		{
			get { return GetString("EditingUI.FormerAdvancedProjectTitle"); }
		}

		public static string OpenFormerAdvancedProject
		{
			get { return GetString("EditingUI.OpenFormerAdvancedProject"); }
		}

		public static string StartNewAdvancedProject
		{
			get { return GetString("EditingUI.StartNewAdvancedProject"); }
		}

		public static string OpenExpandTitle
		{
			get { return GetString("EditingUI.OpenExpandTitle"); }
		}

		/// <summary>
		/// The easy-mode and advanced-mode warnings are two entries, and the caller picks one by
		/// which property it reads; this class holds no mode state.
		/// </summary>
		public static string OpenExpandWarnningInEasyMode
		{
			get { return GetString("EditingUI.OpenExpandWarnningInEasyMode"); }
		}

		public static string OpenExpandWarnningInAdvancedMode
		{
			get { return GetString("EditingUI.OpenExpandWarnningInAdvancedMode"); }
		}

		/// <summary>
		/// The spelling "OnePixeMusiclTip" is part of the key and must match the resource entry
		/// exactly.
		/// </summary>
		public static string OnePixeMusiclTip
		{
			get { return GetString("EditingUI.OnePixeMusiclTip"); }
		}
		#endregion

		#region THIRD_PARTY_INTEGRATION

		/// <summary>
		/// This region goes back to AssetsManager keys. The ArrangeBy getters cover name, day,
		/// month, year, duration, color label and music fields, each one entry, and no sorting
		/// happens here.
		/// </summary>
		public static string AssetsManagerArrangeByName
		{
			get { return GetString("AssetsManager.ArrangeByName"); }
		}

		public static string AssetsManagerArrangeByDay
		{
			get { return GetString("AssetsManager.ArrangeByDay"); }
		}

		public static string AssetsManagerArrangeByMonth
		{
			get { return GetString("AssetsManager.ArrangeByMonth"); }
		}

		public static string AssetsManagerArrangeByYear
		{
			get { return GetString("AssetsManager.ArrangeByYear"); }
		}

		public static string AssetsManagerArrangeByDuration
		{
			get { return GetString("AssetsManager.ArrangeByDuration"); }
		}

		public static string AssetsManagerArrangeByColorLabel
		{
			get { return GetString("AssetsManager.ArrangeByColorLabel"); }
		}

		public static string AssetsManagerArrangeByMyAudio
		{
			get { return GetString("AssetsManager.ArrangeByMyAudio"); }
		}

		public static string AssetsManagerArrangeByAlbum
		{
			get { return GetString("AssetsManager.ArrangeByAlbum"); }
		}

		public static string AssetsManagerArrangeByArtist
		{
			get { return GetString("AssetsManager.ArrangeByArtist"); }
		}

		public static string AssetsManagerArrangeByGenre
		{
			get { return GetString("AssetsManager.ArrangeByGenre"); }
		}

		/// <summary>
		/// The FilterBy getters are labels only; this class does not do the filtering they name.
		/// </summary>
		public static string AssetsManagerFilterByAll
		{
			get { return GetString("AssetsManager.FilterByAll"); }
		}

		public static string AssetsManagerFilterByLastImported
		{
			get { return GetString("AssetsManager.FilterByLastImported"); }
		}

		public static string AssetsManagerFilterByUsed
		{
			get { return GetString("AssetsManager.FilterByUsed"); }
		}

		public static string AssetsManagerFilterByMyFavorites
		{
			get { return GetString("AssetsManager.FilterByMyFavorites"); }
		}

		public static string AssetsManagerFilterBySampleMusic
		{
			get { return GetString("AssetsManager.FilterBySampleMusic"); }
		}

		public static string AssetsManagerFilterByMyMusic
		{
			get { return GetString("AssetsManager.FilterByMyMusic"); }
		}

		public static string AssetsManagerNameGroupOther
		{
			get { return GetString("AssetsManager.NameGroupOther"); }
		}

		/// <summary>
		/// The duration group getters return labels only, and no duration values or limits exist in
		/// this class. The five keys, spelled "Miniutes" where shown, must match the resource
		/// entries exactly.
		/// </summary>
		public static string AssetsManagerDurationGroupLess30Seconds
		{
			get { return GetString("AssetsManager.DurationGroupLess30Seconds"); }
		}

		public static string AssetsManagerDurationGroup30SecondsTo5Miniutes
		{
			get { return GetString("AssetsManager.DurationGroup30SecondsTo5Miniutes"); }
		}

		public static string AssetsManagerDurationGroup5MinutesTo30Miniutes
		{
			get { return GetString("AssetsManager.DurationGroup5MinutesTo30Miniutes"); }
		}

		public static string AssetsManagerDurationGroup30MinutesTo60Miniutes
		{
			get { return GetString("AssetsManager.DurationGroup30MinutesTo60Miniutes"); }
		}

		public static string AssetsManagerDurationGroupLonger60Miniutes
		{
			get { return GetString("AssetsManager.DurationGroupLonger60Miniutes"); }
		}

		public static string AssetsManagerAudioTypeGroupSampleMusic
		{
			get { return GetString("AssetsManager.AudioTypeGroupSampleMusic"); }
		}

		public static string AssetsManagerAudioTypeGroupMyMusic
		{
			get { return GetString("AssetsManager.AudioTypeGroupMyMusic"); }
		}

		/// <summary>
		/// The template group names and the category names for video and audio effects are four
		/// separate entries.
		/// </summary>
		public static string AssetsManagerVideoEffectTemplatesGroupName
		{
			get { return GetString("AssetsManager.VideoEffectTemplatesGroupName"); }
		}

		public static string AssetsManagerAudioEffectTemplatesGroupName
		{
			get { return GetString("AssetsManager.AudioEffectTemplatesGroupName"); }
		}

		public static string AssetsManagerVideoEffectCategoryName
		{
			get { return GetString("AssetsManager.VideoEffectCategoryName"); }
		}

		public static string AssetsManagerAudioEffectCategoryName
		{
			get { return GetString("AssetsManager.AudioEffectCategoryName"); }
		}

		public static string AssetsManagerTextCategoryName
		{
			get { return GetString("AssetsManager.TextCategoryName"); }
		}

		public static string AssetsManagerTransitionCategoryName
		{
			get { return GetString("AssetsManager.TransitionCategoryName"); }
		}

		public static string AssetsManagerGraphicCategoryName
		{
			get { return GetString("AssetsManager.GraphicCategoryName"); }
		}

		/// <summary>
		/// Reads "EditingUI.ClipArtHeader", not an AssetsManager key. The property name and key do
		/// not match, so check this getter to learn which entry it uses.
		/// </summary>
		public static string AssetsManagerClipArtCategoryName
		{
			get { return GetString("EditingUI.ClipArtHeader"); }
		}

		public static string AssetsManagerMovieWizardCategoryName
		{
			get { return GetString("AssetsManager.MovieWizardCategoryName"); }
		}

		public static string AssetsManagerSampleFileCategoryName
		{
			get { return GetString("AssetsManager.SampleFileCategoryName"); }
		}

		public static string AssetsManagerGraphicObjectCategoryName
		{
			get { return GetString("AssetsManager.GraphicObjectCategoryName"); }
		}

		public static string AssetsManagerPictureInPictureCategoryName
		{
			get { return GetString("AssetsManager.PictureInPictureCategoryName"); }
		}

		public static string AssetsManagerBackgroundCategoryName
		{
			get { return GetString("AssetsManager.BackgroundCategoryName"); }
		}

		public static string AssetsManagerMediaFileCategoryName
		{
			get { return GetString("AssetsManager.MediaFileCategoryName"); }
		}

		public static string AssetsManagerVideoGroupName
		{
			get { return GetString("AssetsManager.VideoGroupName"); }
		}

		public static string AssetsManagerPictureGroupName
		{
			get { return GetString("AssetsManager.PictureGroupName"); }
		}

		public static string AssetsManagerAudioGroupName
		{
			get { return GetString("AssetsManager.AudioGroupName"); }
		}

		/// <summary>
		/// Returned as stored; no numbering or uniqueness suffix is added here.
		/// </summary>
		public static string AssetsManagerSubClipDefaultName
		{
			get { return GetString("AssetsManager.SubClipDefaultName"); }
		}

		public static string AssetsManagerFrequencyFiltersGroupName
		{
			get { return GetString("AssetsManager.FrequencyFiltersGroupName"); }
		}

		public static string AssetsManagerAdvancedAudioFiltersGroupName
		{
			get { return GetString("AssetsManager.AdvancedAudioFiltersGroupName"); }
		}

		/// <summary>
		/// The Column getters for favorite, category and size are plain lookups and close this
		/// region.
		/// </summary>
		public static string AssetsManagerColumnFavorite
		{
			get { return GetString("AssetsManager.ColumnFavorite"); }
		}

		public static string AssetsManagerColumnCategory
		{
			get { return GetString("AssetsManager.ColumnCategory"); }
		}

		public static string AssetsManagerColumnSize
		{
			get { return GetString("AssetsManager.ColumnSize"); }
		}
		#endregion //Third_Party

        #region PROPERTY_PALETTE

        /// <summary>
        /// PropertyPalette getters read "PropertyPalette." plus the rest of the name. The rotation
        /// headers carry their angle only in the key text, as in
        /// "PropertyPalette.Clockwise45ItemHeader"; no angle is computed here.
        /// </summary>
        public static string PropertyPaletteClockwise45ItemHeader
		{
			get { return GetString("PropertyPalette.Clockwise45ItemHeader"); }
		}

		public static string PropertyPaletteClockwise90ItemHeader
		{
			get { return GetString("PropertyPalette.Clockwise90ItemHeader"); }
		}

		public static string PropertyPaletteClockwise180ItemHeader
		{
			get { return GetString("PropertyPalette.Clockwise180ItemHeader"); }
		}

		public static string PropertyPaletteCounterclockwise45ItemHeader
		{
			get { return GetString("PropertyPalette.Counterclockwise45ItemHeader"); }
		}

		public static string PropertyPaletteCounterclockwise90ItemHeader
		{
			get { return GetString("PropertyPalette.Counterclockwise90ItemHeader"); }
		}

		public static string PropertyPaletteCustomItemHeader
		{
			get { return GetString("PropertyPalette.CustomItemHeader"); }
		}

		/// <summary>
		/// FitToScreen, ScaleAndFit, OriginalSize and Custom are separate header entries.
		/// </summary>
		public static string PropertyPaletteFitToScreenItemHeader
		{
			get { return GetString("PropertyPalette.FitToScreenItemHeader"); }
		}

		public static string PropertyPaletteScaleAndFitItemHeader
		{
			get { return GetString("PropertyPalette.ScaleAndFitItemHeader"); }
		}

		public static string PropertyPaletteOriginalSizeItemHeader
		{
			get { return GetString("PropertyPalette.OriginalSizeItemHeader"); }
		}

		/// <summary>
		/// The bass, treble, low-pass, high-pass and audio level names are plain lookups.
		/// PropertyPaletteAudioLevelPropertyName is separate from EditingAudioLevel, which reads
		/// "Editing.AudioLevel".
		/// </summary>
		public static string PropertyPaletteBassLevelPropertyName
		{
			get { return GetString("PropertyPalette.BassLevelPropertyName"); }
		}

		public static string PropertyPaletteTrebleLevelPropertyName
		{
			get { return GetString("PropertyPalette.TrebleLevelPropertyName"); }
		}

		public static string PropertyPaletteLowPassPropertyName
		{
			get { return GetString("PropertyPalette.LowPassPropertyName"); }
		}

		public static string PropertyPaletteHighPassPropertyName
		{
			get { return GetString("PropertyPalette.HighPassPropertyName"); }
		}

		public static string PropertyPaletteAudioLevelPropertyName
		{
			get { return GetString("PropertyPalette.AudioLevelPropertyName"); }
		}

		/// <summary>
		/// The 0-degree header comes after the audio names rather than with the other rotation
		/// headers; position in the class has no effect on lookup.
		/// </summary>
		public static string PropertyPaletteClockwise0ItemHeader
		{
			get { return GetString("PropertyPalette.Clockwise0ItemHeader"); }
		}

		/// <summary>
		/// This region also holds EditingUI and AssetsManager keys, such as
		/// "EditingUI.NoItemsSelected", so the region name does not tell which key prefix a getter
		/// uses.
		/// </summary>
		public static string EditingUINoItemsSelected
		{
			get { return GetString("EditingUI.NoItemsSelected"); }
		}

		public static string EditingUIMultipleItemsSelected
		{
			get { return GetString("EditingUI.MultipleItemsSelected"); }
		}

		public static string EditingUISliderOutOfSelectedItem
		{
			get { return GetString("EditingUI.SliderOutOfSelectedItem"); }
		}

		public static string PropertyPaletteUnableViewGroupedPiPProperty
		{
			get { return GetString("PropertyPalette.UnableViewGroupedPiPProperty"); }
		}

		/// <summary>
		/// The AssetMenu getters read "EditingUI.AssetMenu..." keys, separate from the ClipMenu and
		/// StoryboardMenuItem entries for similar actions such as delete, label and scene
		/// detection.
		/// </summary>
		public static string EditingUIAssetMenuPretrim
		{
			get { return GetString("EditingUI.AssetMenuPretrim"); }
		}

		public static string EditingUIAssetMenuOpenWithExplorer
		{
			get { return GetString("EditingUI.AssetMenuOpenWithExplorer"); }
		}

		public static string EditingUIAssetMenuDuplicate
		{
			get { return GetString("EditingUI.AssetMenuDuplicate"); }
		}

		public static string EditingUIAssetMenuDelete
		{
			get { return GetString("EditingUI.AssetMenuDelete"); }
		}

		public static string EditingUIAssetMenuRename
		{
			get { return GetString("EditingUI.AssetMenuRename"); }
		}

		public static string EditingUIAssetMenuSceneDetection
		{
			get { return GetString("EditingUI.AssetMenuSceneDetection"); }
		}

		/// <summary>
		/// Reads an AssetsManager key although it sits among the EditingUI asset menu getters; its
		/// text is separate from AssetsManagerFilterByMyFavorites.
		/// </summary>
		public static string AssetsManagerMenuItemMyFavorites
		{
			get { return GetString("AssetsManager.MenuItemMyFavorites"); }
		}

		public static string EditingUIAssetMenuLabel
		{
			get { return GetString("EditingUI.AssetMenuLabel"); }
		}

		/// <summary>
		/// The three SpeedFillMode names and the two SpeedLinkedAudio names are separate entries;
		/// the class returns text only and does not map them to any mode value.
		/// </summary>
		public static string PropertyPaletteSpeedFillModeUseGapItemPropertyName
		{
			get { return GetString("PropertyPalette.SpeedFillModeUseGapItemPropertyName"); }
		}

		public static string PropertyPaletteSpeedFillModeShiftItemPropertyName
		{
			get { return GetString("PropertyPalette.SpeedFillModeShiftItemPropertyName"); }
		}

		public static string PropertyPaletteSpeedFillModeOverWriteItemPropertyName
		{
			get { return GetString("PropertyPalette.SpeedFillModeOverWriteItemPropertyName"); }
		}

		public static string PropertyPaletteSpeedLinkedAudioUnlinkAndMuteItemPropertyName
		{
			get { return GetString("PropertyPalette.SpeedLinkedAudioUnlinkAndMuteItemPropertyName"); }
		}

		/// <summary>
		/// The last getter in the class. Like every other getter, it returns the full key
		/// "PropertyPalette.SpeedLinkedAudioUnlinkAndDeleteItemPropertyName" if the entry is
		/// missing.
		/// </summary>
		public static string PropertyPaletteSpeedLinkedAudioUnlinkAndDeleteItemPropertyName
		{
			get { return GetString("PropertyPalette.SpeedLinkedAudioUnlinkAndDeleteItemPropertyName"); }
		}
		#endregion

		#endregion
	}
}
