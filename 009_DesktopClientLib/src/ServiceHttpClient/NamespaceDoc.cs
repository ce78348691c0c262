/*
 * Declares an empty internal class in the ServiceHttpClient namespace, with no members.
 */
namespace DesktopClientLib.ServiceHttpClient {
  class NamespaceDoc {}
}
