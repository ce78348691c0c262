using System.Collections.Generic;
using System.ComponentModel;
using Ellemex.Framework.Toolkit;
using NMPlaybackComponentLib;

namespace PlaybackLibrary
{
    /// <summary>
    /// A <see cref="PTTPlayback"/> instance for selecting and playing VCD and SVCD discs. Their
    /// tracks are the titles; they have no chapters and no region codes.
    /// </summary>
    internal class VCDPlayback : PTTPlayback
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VCDPlayback"/> class.
        /// </summary>
        /// <param name="type">The type to be used to render the output video.</param>
        public VCDPlayback(RenderingTargetType type)
            : base(type)
        {
        }

        /// <summary>
        /// Get all titles (tracks), each without chapters. COM failures yield the titles read
        /// before the error.
        /// </summary>
        public override ICollectionView GetTitles()
        {
            int current = -1;
            var lst = new List<TitleInfo>();

            try
            {
                using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
                {
                    using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                    {
                        var count = titleSelection.Ptr.GetElementCount();
                        for (int i = 0; i < count; i++)
                        {
                            lst.Add(new TitleInfo { TitleName = titleSelection.Ptr.GetElementDescription(i) });
                        }
                        current = titleSelection.Ptr.GetCurrentElement();
                    }
                }
            }
            catch (System.Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }

            return PlaybackEventHelper.GetNewView(lst, current);
        }

        public override int CurrentTitleNumber
        {
            get { return PTTHelper.CurrentElementIndex(this.MediaPlayback, "NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}"); }
        }

        public override bool CanSelectTitle(int index)
        {
            return PTTHelper.CanSelectElement(this.MediaPlayback, "NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}", index);
        }

        /// <summary>
        /// Selects the title (a negative one changes nothing), then seeks to the position in
        /// milliseconds if it is not negative. There are no chapters to select.
        /// </summary>
        public override void ImplementSelectionChange(int titleNumber, int chapterNumber, long position)
        {
            if (titleNumber < 0)
            {
                return;
            }

            if (titleNumber != this.CurrentTitleNumber
                && !PTTHelper.SelectElement(this.MediaPlayback, "NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}", titleNumber))
            {
                return;
            }

            if (position >= 0)
            {
                this.Position = System.TimeSpan.FromMilliseconds(position);
            }
        }

        public override bool CanNext()
        {
            try
            {
                using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
                using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                {
                    return titleSelection.Ptr.CanSelectNextElement();
                }
            }
            catch (System.Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        public override bool CanPrevious()
        {
            try
            {
                using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
                using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
                {
                    return titleSelection.Ptr.CanSelectPrevElement();
                }
            }
            catch (System.Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Moves to the next title (track) if there is one; COM errors are not caught.
        /// </summary>
        public override void Next()
        {
            using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
            using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
            {
                if (titleSelection.Ptr.CanSelectNextElement())
                {
                    titleSelection.Ptr.SelectNextElement();
                }
            }
        }

        /// <summary>
        /// Moves to the previous title (track) if there is one; COM errors are not caught.
        /// </summary>
        public override void Previous()
        {
            using (var playbackSelectionProvider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(this.MediaPlayback))
            using (var titleSelection = new AutoComPtr<INMPCRTElementSelection>(playbackSelectionProvider.Ptr.GetElementSelection("NMPC.ElementSelection.Titles..{58BB7BC0-C99B-4313-95AB-F21A6F92844D}")))
            {
                if (titleSelection.Ptr.CanSelectPrevElement())
                {
                    titleSelection.Ptr.SelectPrevElement();
                }
            }
        }
    }
}
