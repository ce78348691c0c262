// Stand-in for Google.ProtocolBuffers.CodedInputStream of protobuf-csharp-port 2.x, which NuGet
// does not serve here. It hands the wire format on to Google.Protobuf 3.x's CodedInputStream;
// only the members that DesktopClientLib's BackupFile calls.
using System.IO;

namespace Google.ProtocolBuffers
{
    public sealed class CodedInputStream
    {
        private readonly Google.Protobuf.CodedInputStream input;

        private CodedInputStream(Stream stream)
        {
            input = new Google.Protobuf.CodedInputStream(stream);
        }

        public static CodedInputStream CreateInstance(Stream input)
        {
            return new CodedInputStream(input);
        }

        /// <summary>Zero at the end of the stream, as in 2.x.</summary>
        public uint ReadTag()
        {
            return input.ReadTag();
        }

        public int ReadInt32()
        {
            return input.ReadInt32();
        }

        public long ReadInt64()
        {
            return input.ReadInt64();
        }

        public string ReadString()
        {
            return input.ReadString();
        }

        public bool ReadBool()
        {
            return input.ReadBool();
        }

        public bool IsAtEnd
        {
            get { return input.IsAtEnd; }
        }
    }
}
