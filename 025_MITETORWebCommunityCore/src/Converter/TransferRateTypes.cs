/*
 * Units in which a transfer rate can be expressed, from bytes to gigabytes per second.
 */
namespace MITETOR.WebCommunity.Core.Converter
{
  public enum TransferRateTypes
  {
    BytesPerSec,
    KiloBytesPerSec,
    MegaBytesPerSec,
    GigaBytesPerSec,
  }
}
