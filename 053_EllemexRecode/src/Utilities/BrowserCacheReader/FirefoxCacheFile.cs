using System;
using System.IO;

namespace Ellemex.Recode.Utilities.BrowserCacheReader
{
    /// <summary>
    /// An entry file of the Firefox disk cache (cache2). The file holds the content, then the
    /// metadata: a hash (4 bytes), one 2-byte hash per 256 KiB chunk of content, the header
    /// (version, fetch count, last fetched, last modified, frecency, expiration, key size, and from
    /// version 2 on the flags; 4 bytes each, big-endian), the key with a terminating zero, and
    /// name/value pairs of zero-terminated strings, among them the response head with the
    /// Content-Type. The last 4 bytes of the file (big-endian) give where the metadata starts,
    /// which is the length of the content.
    /// </summary>
    internal sealed class FirefoxCacheFile : IBrowserCacheFile
    {
        private const int ChunkSize = 256 * 1024;
        private readonly string _path;

        private FirefoxCacheFile(string path, long size, string contentType)
        {
            _path = path;
            Size = size;
            ContentType = contentType;
        }

        public string ContentType { get; private set; }

        public long Size { get; private set; }

        public BrowserType Origin
        {
            get { return BrowserType.Firefox; }
        }

        public bool IsValid
        {
            get { return Size > 0 && File.Exists(_path); }
        }

        /// <summary>
        /// Reads the entry's metadata; null when the file is not a cache entry.
        /// </summary>
        public static FirefoxCacheFile Open(string path)
        {
            try
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = new BinaryReader(stream))
                {
                    if (stream.Length < 4)
                    {
                        return null;
                    }
                    stream.Seek(-4, SeekOrigin.End);
                    long dataSize = ReadUInt32(reader);
                    long chunks = (dataSize + ChunkSize - 1) / ChunkSize;
                    long headerStart = dataSize + 4 + chunks * 2;
                    if (headerStart + 28 > stream.Length - 4)
                    {
                        return null;
                    }
                    stream.Seek(headerStart, SeekOrigin.Begin);
                    uint version = ReadUInt32(reader);
                    stream.Seek(20, SeekOrigin.Current);
                    long keySize = ReadUInt32(reader);
                    if (version >= 2)
                    {
                        stream.Seek(4, SeekOrigin.Current);
                    }
                    long elementsStart = stream.Position + keySize + 1;
                    long elementsLength = stream.Length - 4 - elementsStart;
                    if (elementsLength < 0)
                    {
                        return null;
                    }
                    stream.Seek(elementsStart, SeekOrigin.Begin);
                    var elements = System.Text.Encoding.UTF8.GetString(reader.ReadBytes((int)elementsLength)).Split('\0');
                    string contentType = string.Empty;
                    for (int i = 0; i + 1 < elements.Length; i += 2)
                    {
                        if (elements[i] == "response-head")
                        {
                            contentType = ContentTypeOf(elements[i + 1]);
                        }
                    }
                    return new FirefoxCacheFile(path, dataSize, contentType);
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        public bool CopyTo(string fileName)
        {
            try
            {
                using (var source = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var target = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    var buffer = new byte[81920];
                    long left = Size;
                    while (left > 0)
                    {
                        int read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                        if (read <= 0)
                        {
                            return false;
                        }
                        target.Write(buffer, 0, read);
                        left -= read;
                    }
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public IBrowserCacheFileStream GetReadStream()
        {
            return new CacheFileStream(new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Size);
        }

        private static uint ReadUInt32(BinaryReader reader)
        {
            var bytes = reader.ReadBytes(4);
            if (bytes.Length < 4)
            {
                throw new EndOfStreamException();
            }
            return (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
        }

        private static string ContentTypeOf(string responseHead)
        {
            foreach (var line in responseHead.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && string.Compare(line.Substring(0, colon).Trim(), "Content-Type", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return line.Substring(colon + 1).Trim();
                }
            }
            return string.Empty;
        }
    }
}
