using System.Text;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// Hashes that identify media by their content.
    /// </summary>
    public static class Hash
    {
        /// <summary>
        /// The MD5 of the data as 32 lower case hex digits.
        /// </summary>
        public static string MD5(byte[] data)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                var hash = md5.ComputeHash(data);
                var text = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    text.Append(b.ToString("x2"));
                }
                return text.ToString();
            }
        }
    }
}
