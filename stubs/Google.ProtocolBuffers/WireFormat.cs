// Stand-in for Google.ProtocolBuffers.WireFormat of protobuf-csharp-port 2.x, which NuGet does
// not serve here; it hands on to Google.Protobuf 3.x's WireFormat. Only the member BackupFile calls.
namespace Google.ProtocolBuffers
{
    public static class WireFormat
    {
        public static int GetTagFieldNumber(uint tag)
        {
            return Google.Protobuf.WireFormat.GetTagFieldNumber(tag);
        }
    }
}
