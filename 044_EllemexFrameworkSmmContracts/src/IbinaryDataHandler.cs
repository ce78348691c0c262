/*
 * Converts byte payloads tied to a property key in both directions; serialization also takes a
 * suffix string.
 */
namespace Ellemex.Framework.SmmContracts
{
  public interface IBinaryDataHandler
  {
    byte[] SerializeBytesInProperty(byte[] data, IPropertyKey key, string suffix);
    byte[] DeserializeBytesInProperty(byte[] data, IPropertyKey key);
    bool IsPropertyPath(IPropertyKey key);
  };
}
