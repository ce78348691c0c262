namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Video resolution.
    /// </summary>
    public class Resolution
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Resolution(int horizontal, int vertical)
        {
            // There is no validation, so zero or negative sizes are stored as given.
            Horizontal = horizontal;
            Vertical = vertical;
        }

        /// <summary>
        /// Horizontal size.
        /// </summary>
        public int Horizontal { get; set; }

        /// <summary>
        /// Vertical size.
        /// </summary>
        public int Vertical { get; set; }
    }
}
