using System;

namespace Ellemex.Framework.SmmBasics
{
  /// <summary>
  /// Internal use only. Do not use.
  /// </summary>
  public static class Profiler
  {
    /// <summary>
    /// Always returns null; a using block around the result is valid and records nothing.
    /// </summary>
    public static IDisposable CreateSample(string name)
    {
      return null;
    }
  }
}
