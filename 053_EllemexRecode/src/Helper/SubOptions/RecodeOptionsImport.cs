namespace Ellemex.Recode.Helper.SubOptions
{
    /// <summary>
    /// Import options: a limit on the number of files imported at once, and MiniHub.
    /// </summary>
    public class RecodeOptionsImport
    {
        public RecodeOptionsImport()
        {
            AmountOfImportingFiles = 50;
        }

        public bool LimitAmountOfImportingMediaFiles { get; set; }
        public int AmountOfImportingFiles { get; set; }
        public bool LaunchEllemexMiniHubWithRecode { get; set; }
    }
}
