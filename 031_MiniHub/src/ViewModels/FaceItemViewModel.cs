namespace MiniHub.ViewModels
{
    using Elnolin.Sdk.ViewModels;

    using File = Ellemex.Framework.MediaLibrary.File;

    /// <summary>
    /// A face found in a library file: the file, the person it belongs to (PersonKey -1 while it
    /// belongs to none), how well it matches that person, and whether the views show the face
    /// alone or the whole picture. Named persons come first (PersonKindAsNumber 0), then unnamed
    /// ones (1).
    /// </summary>
    public class FaceItemViewModel : LibraryItemViewModel
    {
        public FaceItemViewModel(File file)
            : base(file)
        {
        }

        public long FaceKey { get; set; }

        public long PersonKey { get; set; }

        public string PersonName { get; set; }

        public int PersonKindAsNumber
        {
            get { return string.IsNullOrEmpty(PersonName) ? 1 : 0; }
        }

        public double MatchingScore { get; set; }

        public bool UseFaceThumbnail { get; set; }
    }
}
