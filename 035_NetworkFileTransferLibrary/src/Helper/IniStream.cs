/*
 * Reads and writes single values in the INI file whose path is given at construction, using native
 * profile-string calls. Reads retry with a larger buffer until the value fits, and failed writes
 * are only traced, never thrown.
 */
using System.Diagnostics;
using System.Linq;
using System.Text;
using NetworkFileTransferLibrary.Exceptions;

namespace NetworkFileTransferLibrary.Helper
{
    internal class IniStream
    {
        //Get or Set the key's value in section
        #region Function Part
        //Read the INI File
        public string ReadValue(string section, string key, string defaultValue)
        {
            int BUF_LEN = 0;
            StringBuilder temp = null;
            // The buffer grows by 256 characters on each pass. A 300-character value returns 255
            // into 256, which counts as cut off, then 300 into 512, which fits.
            do
            {
                BUF_LEN += 256;
                temp = new StringBuilder(BUF_LEN);
            } while (NativeMethods.GetPrivateProfileString(section, key, defaultValue, temp, temp.Capacity, this.iniFileName) >= BUF_LEN - 1);
            // An empty result means the key is missing or blank, so an empty default never gets
            // through.
            if (temp.Length == 0)
            {
                throw new NetworkFileTransferFormatException("bad file.");
            }
            return temp.ToString();
        }

        //insert or update key from INI File
        public void WriteValue(string section, string key, string newValue)
        {
            Debug.Assert(null != newValue);
            if (!NativeMethods.WritePrivateProfileString(section, key, newValue, this.iniFileName))
            {
                Trace.TraceError("fail to update the INI file.");
            }
        }
        #endregion

        #region Construct part
        public IniStream(string Name)
        {
            iniFileName = Name;
        }

        private string iniFileName;
        #endregion
    }
}
