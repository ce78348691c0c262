/*
 * Splits a string into trimmed pieces, dropping empty ones, with one overload for character
 * separators and one for string separators that share the same pipeline.
 */
using System.Linq;

using EvdaZa.Extensions;

namespace Ellemex.DeviceManagerLibrary
{
  internal static class StringSplitExtensions
  {
    public static string[] SplitEx(this string source, params char[] separator)
    {
      // RemoveEmptyEntries keeps whitespace-only pieces, so the filter runs after Trim: "a, ,b"
      // split on ',' gives "a", " ", "b", and the trimmed " " is checked again there.
      return source.Split(separator, System.StringSplitOptions.RemoveEmptyEntries)
                   .Select(entry => entry.Trim())
                   .Where(entry => !entry.IsNullOrEmpty())
                   .ToArray();
    }


    public static string[] SplitEx(this string source, params string[] separator)
    {
      return source.Split(separator, System.StringSplitOptions.RemoveEmptyEntries)
                   .Select(entry => entry.Trim())
                   .Where(entry => !entry.IsNullOrEmpty())
                   .ToArray();
    }
  }
}
