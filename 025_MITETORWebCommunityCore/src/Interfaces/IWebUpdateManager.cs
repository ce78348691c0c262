/*
 * Reports whether an update is available or required, and runs it.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
  public interface IWebUpdateManager
  {
    bool IsUpdateAvailable { get; }

    bool IsUpdateRequired { get; }

    void Update();
  }
}
