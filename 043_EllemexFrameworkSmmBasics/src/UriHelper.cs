namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Decides whether a string already consists only of characters allowed in a URI.
    /// </summary>
    internal class UriHelper
    {
        private const string URI_EXTRACHARS_CNMFURI = "$%-_.+!*'(),/:@;?&=|#";           // value from CNMFURI::SetUnsafeText
        private const string URI_EXTRACHARS_CNMFURI_EXT = "$%-_.+!*'(),/:@;?&=|#[]~";    // value from CNMFURI::SetUnsafeTextExt

        /// <summary>
        /// returns true for characters that are not escaped when unsafe text that
        /// contains the characters is set in CNMFURI via
        /// CNMFURI::SetUnsafeText or CNMFURI::SetUnsafeTextExt
        /// </summary>
        private static bool IsCharacterAllowedInUri(char ch)
        {
            // Only the extended set is checked, and it includes '%', so text that is already
            // percent-encoded passes.
            var isCharAllowed = (ch >= 'a' && ch <= 'z') ||
                   (ch >= 'A' && ch <= 'Z') ||
                   (ch >= '0' && ch <= '9') ||
                   (URI_EXTRACHARS_CNMFURI_EXT.IndexOf(ch) != -1);
            return isCharAllowed;
        }

        /// <summary>
        /// An empty string returns true. The loop stops at the first disallowed character.
        /// </summary>
        public static bool ContainsStringOnlyCharactersAllowedInUri(string s)
        {
            bool isCharAllowed = true;
            for (int ii = 0; (ii < s.Length) && (isCharAllowed != false); ++ii)
            {
                if (!IsCharacterAllowedInUri(s[ii]))
                {
                    isCharAllowed = false;
                }
            }
            return isCharAllowed;
        }
    }
}
