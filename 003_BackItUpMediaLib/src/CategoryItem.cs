/*
 * Pairs a CategoryType with large and small icon strings and a validity flag, and uses the
 * category's enum name as its display text.
 */
namespace BackItUp.MediaLib
{
    public enum CategoryType
    {
        Unknown,
        Pictures,
        Music,
        Videos,
        Documents,
        Favorites,
        Email,
    }

    public class CategoryItem
    {
        public CategoryType Category { get; private set; }
        public string IconLarge { get; set; }
        public string IconSmall { get; set; }
        public bool IsValid { get; set; }

        /// <summary>
        /// Taken from the enum member name, so CategoryType.Music gives "Music".
        /// </summary>
        public string Name
        {
            get { return Category.ToString(); }
        }

        public CategoryItem(CategoryType type)
        {
            this.Category = type;
        }


        private CategoryItem()
        {
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
