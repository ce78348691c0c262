namespace MiniHub.ViewModels
{
    /// <summary>
    /// A tag or person of the tag cloud (Kind: a normal tag, 2 a person, 0 a name that matches
    /// neither), with the number of its files and the font it is shown with. Setting IsExcluded
    /// makes the tags view show the files without it instead of those with it. Two entries are
    /// equal when they stand for the same tag or person.
    /// </summary>
    public class TagItemViewModel : ISupportOccurrence
    {
        private bool isExcluded;

        public ImageVideoTagsViewModel Parent { get; set; }

        public long Key { get; set; }

        public string Name { get; set; }

        public long Occurrence { get; set; }

        public int Kind { get; set; }

        public int SubKind { get; set; }

        public double FontSize { get; set; }

        public string FontWeight { get; set; }

        public object Icon { get; set; }

        public bool IsExcluded
        {
            get { return isExcluded; }
            set
            {
                if (isExcluded != value)
                {
                    isExcluded = value;
                    if (Parent != null)
                    {
                        Parent.ToggleExcluded();
                    }
                }
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as TagItemViewModel;
            return other != null && other.Key == Key && other.Kind == Kind && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode() ^ Kind;
        }
    }
}
