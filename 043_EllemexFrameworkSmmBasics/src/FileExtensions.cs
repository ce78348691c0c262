/*
 * Sorts file names into image, video and audio kinds, plus a combined set, by looking up their
 * extension. All extension arrays are loaded once in the static constructor from the standard
 * lists. Video also takes the Windows 7 list only when the running OS is version 6.1 or later.
 * Each lookup uppercases the extension and binary-searches a sorted array, so an array entry can
 * match only if it is uppercase and the arrays stay sorted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Ellemex.Framework.SmmBasics
{
    public static class FileExtensions
    {
        private static string[] allExtensions;
        private static string[] videoExtensions;

        private static readonly string[] imageExtensions;
        private static readonly string[] coreVideoExtensions;
        private static readonly string[] coreWin7VideoExtensions;
        private static readonly string[] audioExtensions;

        static FileExtensions()
        {
            imageExtensions = StandardFileExtensions.GetImageExtensions();
            coreVideoExtensions = StandardFileExtensions.GetVideoExtensions();
            coreWin7VideoExtensions = StandardFileExtensions.GetWin7VideoExtensions();
            audioExtensions = StandardFileExtensions.GetAudioExtensions();

            // Chooses the video set once, at type load, from the current OS version.
            if (IsAtLeastWin7)
            {
                // Concat and ToArray build a new array, so sorting it later leaves the core list
                // as it was loaded.
                videoExtensions = coreVideoExtensions.Concat(coreWin7VideoExtensions).ToArray();
            }
            else
            {
                // Here the video set is the same array object as the core list, so sorting it
                // below also sorts that array.
                videoExtensions = coreVideoExtensions;
            }

            // Built through the property getters from the arrays just assigned; Distinct drops an
            // extension that appears in more than one kind.
            allExtensions = Image.Concat(Video.Concat(Audio)).Distinct().ToArray();

            // the arrays have to be sorted to allow the valid usage of Arrary.BinarySearch
            Array.Sort(imageExtensions);
            Array.Sort(videoExtensions);
            Array.Sort(audioExtensions);
            Array.Sort(allExtensions);
        }

        public static IEnumerable<string> All
        {
            get
            {
                return allExtensions;
            }
        }

        public static IEnumerable<string> Audio
        {
            get
            {
                return audioExtensions;
            }
        }

        public static IEnumerable<string> Video
        {
            get
            {
                return videoExtensions;
            }
        }

        public static IEnumerable<string> Image
        {
            get
            {
                return imageExtensions;
            }
        }

        /// <summary>
        /// Extension method that tests against the combined set of all kinds.
        /// </summary>
        public static bool IsSupported(this string fileName)
        {
            return IsSupported(fileName, allExtensions);
        }

        public static bool IsImage(string fileName)
        {
            return IsSupported(fileName, imageExtensions);
        }

        public static bool IsVideo(string fileName)
        {
            return IsSupported(fileName, videoExtensions);
        }

        public static bool IsAudio(string fileName)
        {
            return IsSupported(fileName, audioExtensions);
        }

        /// <summary>
        /// Tests image, then video, then audio, and the first hit wins, so an extension found in
        /// several sets is reported as the earliest of these kinds.
        /// </summary>
        public static MediaKind GuessMediaKindByExtension(string fileName)
        {
            if (IsImage(fileName))
            {
                return MediaKind.Picture;
            }
            if (IsVideo(fileName))
            {
                return MediaKind.Video;
            }
            if (IsAudio(fileName))
            {
                return MediaKind.Music;
            }
            return MediaKind.Unspecified;
        }

        /// <summary>
        /// The extensions array must be sorted with the default comparer, as Array.Sort leaves it,
        /// or BinarySearch can miss entries; null or empty names give false.
        /// </summary>
        public static bool IsSupported(string fileName, string[] extensions)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            // the filename contains only the extension
            var extensionOnly = false;
            // A name starting with '.' is first tried whole, so ".JPG" matches directly;
            // ".hidden.mp3" fails that try, and Path.GetExtension then reduces it to ".mp3", which
            // is searched as ".MP3".
            if (fileName.StartsWith(".", System.StringComparison.Ordinal))
            {
                extensionOnly = Array.BinarySearch(extensions, fileName.ToUpperInvariant()) >= 0;
            }
            if (!extensionOnly)
            {
                fileName = Path.GetExtension(fileName);
            }

            var contains = Array.BinarySearch(extensions, fileName.ToUpperInvariant()) >= 0;
            
            return contains;
        }

        public static bool IsAtLeastWin7
        {
            get
            {
                // True for major version 6 with minor 1 or higher (Windows 7 is 6.1) and for any
                // later major version.
                return Environment.OSVersion.Version.Major > 6 || Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 0;
            }
        }
    }
}
