/*
 * Prints a heading, then three lines for each matching cache entry: the source URL, the content
 * type and the local file path.
 */
namespace ieCache {
    internal class Program {
        public static string CacheEntries = "IECacheEntries";

        static void Main(string[] args) {
            System.Console.WriteLine(CacheEntries);
            try {
                IECacheEnumerator.PrintCacheEntries(o => {
                    System.Console.WriteLine(o.SourceUrlName);
                    System.Console.WriteLine(o.ContentType);
                    System.Console.WriteLine(o.LocalFileName);
                });
            }
            catch (System.Exception) {                
            }
        }
    }
}
