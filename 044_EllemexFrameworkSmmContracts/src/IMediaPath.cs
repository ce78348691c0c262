using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
  /// <summary>
  /// A path on a volume; FindUriRealFileName and FindPathToVolume may reach a server and be slow.
  /// </summary>
  [Guid("0C00FACA-A27A-4219-B7C0-DB8B08C2259A")]
  [ComVisible(true)]
  public interface IMediaPath
  {
    IVolumeDescriptor Volume { get; }
    string PathOnVolume { get; }
    string DirectoryName { get; }
    string BaseName { get; }
    bool IsDirectory { get; }
    bool IsExisting();
    bool IsAncestorOf(IMediaPath child);
    /// <summary>
    /// The name says it tries, so the call presumably does not throw when the file is missing.
    /// </summary>
    DateTime TryGetLastWriteTimeUtc();
    /// <summary>
    /// Changes this path in place instead of returning a new one.
    /// </summary>
    void Append(string relativePathOnVolume, bool isDirectory);

    Uri FindUri(); // this is done with the volume tag and should prefer ellemex urls
    Uri FindUriRealFileName(); // could be device or fileprotocol on windows; may cost server access
    string FindPathToVolume(); // may cost server access

    MatchingScore CompareTo(IMediaPath other);
  }
}
