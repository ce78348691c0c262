/*
 * Holds the plugin library's web interfaces, one property each: upload, update, two authorization
 * versions, login, the base interface, info and error info, plus Clear.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
  using MITETORWebDSPluginLib;

  public interface IWebInstancePool
    {
        INOSWebUpload MITETORWebUpload { get; }

        INOSWebUpdate MITETORWebUpdate { get; }

        INOSWebAuthorization MITETORWebAuthorization { get; }

        INOSWebAuthorization2 MITETORWebAuthorization2 { get; }

        INOSWebLogin MITETORWebLogin { get; }

        INOSWeb MITETORWeb { get; }

        INOSWebInfo MITETORWebInfo { get; }

        INOSWebErrorInfo MITETORWebErrorInfo { get; }

        void Clear();
    }
}
