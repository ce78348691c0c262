/*
 * Adds DVD title and chapter navigation and region-code handling on top of PTTPlayback. Every
 * operation asks PTTHelper for a runtime control interface of MediaPlayback. Title work goes
 * through the titles element selection, found by its fixed selection name, and chapter work goes
 * through the chapter selection that the titles selection returns for a title index. The COM
 * wrappers sit in nested using blocks, so all of them are disposed before the call returns. The
 * query members turn COM exceptions into a fallback value (-1, false, or a partial title list) and
 * rethrow other exceptions; the navigation and region-change methods let every exception
 * propagate. The region-code properties hold only what the last ValidateRegionCode call read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ellemex.Framework.Toolkit;
using NMPlaybackComponentLib;

namespace PlaybackLibrary
{
    /// <summary>
    /// A <see cref="PTTPlayback"/> instance for selecting and playing DVD discs.
    /// </summary>
    internal class DVDPlayback : PTTPlayback
    {
        /// <summary>
        /// Drive region codes from the last ValidateRegionCode, empty before the first call. The
        /// property hands out this same list, so callers see it cleared and refilled on each
        /// validation.
        /// </summary>
        private readonly IList<int> driveRegionCodes = new List<int>();
        /// <summary>
        /// Disc region codes, filled by ValidateRegionCode in the same way as the drive list.
        /// </summary>
        private readonly IList<int> discRegionCodes = new List<int>();

        /// <summary>
        /// Drive region counter from the last ValidateRegionCode; it stays 0 until that call
        /// succeeds.
        /// </summary>
        private int driveRegionCounter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DVDPlayback"/> class.
        /// </summary>
        /// <param name="type">
        /// Value for Rendering Type (primary - recorder; secondary - preview).
        /// </param>
        public DVDPlayback(RenderingTargetType type)
            : base(type)
        {
        }

        /// <summary>
        /// Get all Chapters and Titles.
        /// </summary>
        /// <returns>The view with Titles and Chapters.</returns>
        public override ICollectionView GetTitles()
        {
            // Index of the current title passed to the view; it stays -1 when the disc reports no
            // titles or when a COM call fails before the first title finishes.
            int current = -1;

            var lst = new List<TitleInfo>();

            try
            {
                // The provider, the titles selection and each chapter selection are disposed in
                // reverse order as their using blocks close.
                using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        var count = titleSelection.Ptr.GetElementCount();
                        // One TitleInfo is built per title index; its chapter list holds one
                        // description per chapter of that title, in index order.
                        for (int i = 0; i < count; i++)
                        {
                            // the info structure that stores information about the chapters contained by this title
                            var titleInfo = new TitleInfo();
                            var chapters = new List<string>();

                            // name of a title can be defined
                            string titleName = titleSelection.Ptr.GetElementDescription(i);

                            // Each title index yields its own chapter selection, which is disposed
                            // before the next title is read.
                            using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(i)))
                            {
                                var chapterCount = chapterSelection.Ptr.GetElementCount();
                                for (int j = 0; j < chapterCount; j++)
                                {
                                    string chapterName = chapterSelection.Ptr.GetElementDescription(j);

                                    chapters.Add(chapterName);
                                }

                                // The chapter names are stored only after every chapter of this
                                // title has been read.
                                titleInfo.ReplaceChapters(chapters);
                            }

                            // After the name is set, the current title index is read again on
                            // every pass, so current ends up with the value from the last
                            // completed pass.
                            titleInfo.TitleName = titleName;

                            // Currently selected track/title in the Media
                            current = titleSelection.Ptr.GetCurrentElement();
                            lst.Add(titleInfo);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Only COM exceptions are swallowed, and they end the loop early. For example,
                // with 3 titles where reading the chapters of title 1 fails, title 0 is in the
                // list and current holds the value read during pass 0. The view is built from that
                // partial list.
                if (!e.IsComException())
                {
                    throw;
                }
            }

            // Builds the returned view from the collected titles, with current as its selected
            // index.
            return PlaybackEventHelper.GetNewView(lst, current);
        }

        public override int CurrentTitleNumber
        {
            // Delegates to PTTHelper with the same titles selection name used elsewhere in this
            // class.
            get { return PTTHelper.CurrentElementIndex(this.MediaPlayback, "NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}"); }
        }

        public override int CurrentChapterNumber
        {
            // Returns the current chapter index within the current title, or -1 when any COM call
            // fails.
            get
            {
                try
                {
                    using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
                    {
                        using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                        {
                            // The chapter selection belongs to whichever title is current at this
                            // moment.
                            using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(titleSelection.Ptr.GetCurrentElement())))
                            {
                                return chapterSelection.Ptr.GetCurrentElement();
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }

        public override bool CanSelectChapter(int titleNumber, int chapterNumber)
        {
            // The chapter selection for titleNumber is fetched before either check, so a COM
            // failure there also gives false.
            try
            {
                using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(titleNumber)))
                        {
                            // if the chapterSelection belongs to current title
                            if (titleNumber == titleSelection.Ptr.GetCurrentElement())
                            {
                                return chapterSelection.Ptr.CanSelectElement(chapterNumber);
                            }

                            // if the chapterSelection belongs to another title
                            if (titleSelection.Ptr.CanSelectElement(titleNumber))
                            {
                                return chapterSelection.Ptr.CanSelectElement(chapterNumber);
                            }

                            return false;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        public override bool CanSelectTitle(int index)
        {
            return PTTHelper.CanSelectElement(this.MediaPlayback, "NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}", index);
        }

        public override void ImplementSelectionChange(int titleNumber, int chapterNumber, long position)
        {
            // A negative title index makes the call a no-op. COM exceptions below are not caught
            // and reach the caller.
            if (titleNumber < 0)
            {
                return;
            }

            using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
            {
                using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                {
                    var titleCount = titleSelection.Ptr.GetElementCount();
                    var currentTitle = titleSelection.Ptr.GetCurrentElement();

                    // The title is switched only when the index is in range, differs from the
                    // current title, and no chapter was requested (chapterNumber < 0).
                    if ((titleNumber < titleCount) && (titleNumber != currentTitle) && (chapterNumber < 0))
                    {
                        // If the title cannot be selected the method returns at once, so no
                        // position is applied either.
                        if (!titleSelection.Ptr.CanSelectElement(titleNumber))
                        {
                            return;
                        }

                        titleSelection.Ptr.SelectElement(titleNumber);
                    }

                    // A chapter request selects within the chapter list of titleNumber and does
                    // not switch the title first. It only happens when the index is below the
                    // chapter count and the chapter is selectable; otherwise nothing changes.
                    if (chapterNumber >= 0)
                    {
                        using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(titleNumber)))
                        {
                            var chapterCount = chapterSelection.Ptr.GetElementCount();
                            if ((chapterNumber < chapterCount) && chapterSelection.Ptr.CanSelectElement(chapterNumber))
                            {
                                chapterSelection.Ptr.SelectElement(chapterNumber);
                            }
                        }
                    }
                    else
                    {
                        // The position is used only when no chapter was requested and it is
                        // non-negative; it is taken as milliseconds. For example, (2, -1, 5000)
                        // with current title 0 and 4 titles selects title 2 if allowed, then seeks
                        // to 5 s. (0, -1, 5000) skips the title change and only seeks. An
                        // out-of-range title with chapter -1 still seeks. (2, 3, 5000) ignores the
                        // position.
                        if (position >= 0)
                        {
                            this.Position = System.TimeSpan.FromMilliseconds(position);
                        }
                    }
                }
            }
        }

        public override bool CanNext()
        {
            // Reports whether the current title has a next chapter; any COM failure gives false.
            try
            {
                using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(titleSelection.Ptr.GetCurrentElement())))
                        {
                            return chapterSelection.Ptr.CanSelectNextElement();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        public override bool CanPrevious()
        {
            // Reports whether the current title has a previous chapter; any COM failure gives
            // false.
            try
            {
                using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(titleSelection.Ptr.GetCurrentElement())))
                        {
                            return chapterSelection.Ptr.CanSelectPrevElement();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        public override void Next()
        {
            // Moves to the next chapter of the current title and never crosses into another title.
            // It does nothing when no next chapter is selectable, and COM exceptions propagate.
            using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
            {
                using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                {
                    var currentTitle = titleSelection.Ptr.GetCurrentElement();

                    using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(currentTitle)))
                    {
                        if (chapterSelection.Ptr.CanSelectNextElement())
                        {
                            chapterSelection.Ptr.SelectNextElement();
                        }
                    }
                }
            }
        }

        public override void Previous()
        {
            // Moves to the previous chapter of the current title in the same way as Next, with the
            // same limits.
            using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
            {
                using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                {
                    var currentTitle = titleSelection.Ptr.GetCurrentElement();

                    using (var chapterSelection = new AutoComPtr<INMPCRTElementSelection>(titleSelection.Ptr.GetElementSelection(currentTitle)))
                    {
                        if (chapterSelection.Ptr.CanSelectPrevElement())
                        {
                            chapterSelection.Ptr.SelectPrevElement();
                        }
                    }
                }
            }
        }

        public override IList<int> DriveRegionCodes
        {
            // The live list filled by ValidateRegionCode, not a copy.
            get { return this.driveRegionCodes; }
        }

        public override IList<int> DiscRegionCodes
        {
            // The live list filled by ValidateRegionCode, not a copy.
            get { return this.discRegionCodes; }
        }

        public override int DriveRegionCounter
        {
            // The counter value read by the last successful ValidateRegionCode.
            get { return this.driveRegionCounter; }
        }

        public override bool ValidateRegionCode()
        {
            try
            {
                // Refreshes the cached drive codes, disc codes and counter, then returns whether
                // the drive and disc are region compatible. A COM failure returns false, and the
                // lists may then be empty or only partly refilled while the counter keeps its old
                // value.
                using (var playbackNMPCRegionCode = PTTHelper.RequestRuntimeControlInterface<INMPCRTRegionCode>(this.MediaPlayback))
                {
                    // Both lists are cleared first so that repeated calls do not add duplicate
                    // entries.
                    this.driveRegionCodes.Clear();
                    this.discRegionCodes.Clear();

                    // The same variable holds the drive count and then the disc count; each code
                    // is fetched by its index below that count.
                    int count = 0;
                    count = playbackNMPCRegionCode.Ptr.GetDriveRegionCodesCount();
                    for (int i = 0; i < count; i++)
                    {
                        this.driveRegionCodes.Add(playbackNMPCRegionCode.Ptr.GetDriveRegionCode(i));
                    }

                    count = playbackNMPCRegionCode.Ptr.GetDiscRegionCodesCount();
                    for (int i = 0; i < count; i++)
                    {
                        this.discRegionCodes.Add(playbackNMPCRegionCode.Ptr.GetDiscRegionCode(i));
                    }

                    // The counter comes back through an out parameter and is copied into the field
                    // only when that call succeeds.
                    int tmpCounter = 0;
                    playbackNMPCRegionCode.Ptr.GetDriveRegionCounter(out tmpCounter);
                    this.driveRegionCounter = tmpCounter;

                    return playbackNMPCRegionCode.Ptr.IsRegionCodeCompatible();
                }
            }
            catch (System.Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        public override void ChangeRegionCode(int oldRegionCode, int newRegionCode)
        {
            // Passes both codes to the drive and does not catch exceptions. The cached lists and
            // counter are not updated here; call ValidateRegionCode again to see the new drive
            // state.
            using (var playbackNMPCRegionCode = PTTHelper.RequestRuntimeControlInterface<INMPCRTRegionCode>(this.MediaPlayback))
            {
                playbackNMPCRegionCode.Ptr.ChangeDriveRegionCode(oldRegionCode, newRegionCode);
            }
        }
    }
}
