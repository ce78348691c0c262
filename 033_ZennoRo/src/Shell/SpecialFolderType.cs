namespace ZennoRo.Shell
{
    /// <summary>
    /// Numeric values are explicit so stored or compared integers keep their meaning if members are
    /// reordered.
    /// </summary>
    public enum SpecialFolderType : int
    {
        /// <summary>
        /// Zero marks an ordinary folder with no special shell kind.
        /// </summary>
        None = 0,
        MyComputerControlPanel = 1,//實際資料夾 C:\WINDOWS\system32\control.exe /name Microsoft.System
        Internet = 2,
        RecycleBin = 3,//實際資料夾 C:\$Recycle.Bin\{current user's S-1-5-21-*}
        MyComputer = 4,                
        Network = 5,
        SharedDocuments = 6,
        MyDocuments = 7,//實際資料夾 C:\Users\{current user}
        DesktopControlPanel = 8,//實際資料夾 C:\WINDOWS\system32\control.exe
        CurrentUserProfile = 9,//實際資料夾 C:\Users\{current user}
    }
}
