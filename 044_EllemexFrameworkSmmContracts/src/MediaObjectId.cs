using System;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [Guid("510F0929-2E03-4E7D-9BA6-E6A27B78D576")]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IMediaObjectId))]
    public class MediaObjectId : IMediaObjectId, IEquatable<IMediaObjectId>
    {
        public const char SeparatorChar = ':';

        private static readonly char[] SeparatorCharAsArray = new char[] { SeparatorChar };
        public static readonly string SeparatorCharAsString = new string(SeparatorCharAsArray);

        private string mystring = null;

        private int fileStoreDistributionHash = 0;
        private long longHash = 0;

        public MediaObjectId() { }

        /// <summary>
        /// The base name may not contain the separator, otherwise ToString output could not be
        /// split back into exactly two parts by SetId.
        /// </summary>
        public MediaObjectId(long folderId, string baseName)
        {
            if (baseName == null) throw new ArgumentException("Base name is null", "baseName");
            if (baseName.Contains(SeparatorCharAsString)) throw new ArgumentException("Base name contains a colon", "baseName");
            FolderId = folderId;
            BaseName = baseName;
        }

        /// <summary>
        /// The id type value becomes the folder id, so type ids live in the same number space as
        /// real folder ids.
        /// </summary>
        internal MediaObjectId(MediaObjectIdType t, string baseName)
        {
            if (baseName == null) throw new ArgumentException("Base name is null", "baseName");
            if (baseName.Contains(SeparatorCharAsString)) throw new ArgumentException("Base name contains a colon", "baseName");
            FolderId = (int)t;
            BaseName = baseName;
        }

        public MediaObjectId(string serializedId) { SetId(serializedId); }

        public void SetId(string serializedId)
        {
            if (string.IsNullOrEmpty(serializedId)) throw new ArgumentNullException("serializedId");
            var splitResult = serializedId.Split(SeparatorCharAsArray);
            if (splitResult.Length != 2) throw new ArgumentException("Separator not found", "serializedId");
            // Parsing with the invariant culture keeps ids read back the same way on every machine
            // locale; a non-numeric prefix throws here.
            FolderId = long.Parse(splitResult[0], CultureInfo.InvariantCulture);
            BaseName = splitResult[1];
            lock (this)
            {
                mystring = null;
                fileStoreDistributionHash = 0;
                longHash = 0;
            }
        }

        /// <summary>
        /// Methode to be used in Database of object metadata store
        /// </summary>
        public override string ToString()
        {
            lock (this)
            {
                // The string is built once and cached; SetId clears the cache when BaseName and
                // FolderId change.
                if (mystring == null) // note that string are immutable and do not reference types like an array does -> ok for assignment :)
                {
                    // Ten extra characters leave room for the folder id and the separator; the
                    // builder grows on its own if that is too short.
                    var sb = new StringBuilder(10 + BaseName.Length);
                    sb.Append(FolderId);
                    sb.Append(SeparatorChar);
                    sb.Append(BaseName);
                    mystring = sb.ToString();
                }

                return mystring;
            }
        }

        public string BaseName { get; protected set; }
        public long FolderId { get; protected set; }

        public bool IsEllemexConnectFileId
        {
            get
            {
                return FolderId == -7L;
            }
        }

        #region IEquatable<IMediaObjectId> Members

        public bool Equals(IMediaObjectId other)
        {
            if (other == null) return false;
            return FolderId == other.FolderId && BaseName == other.BaseName;
        }

        #endregion IEquatable<IMediaObjectId> Members

        #region object Members

        public override bool Equals(object obj)
        {
            return Equals(obj as IMediaObjectId);
        }

        /// <summary>
        /// Consistent with Equals, which compares the same two fields; a null BaseName would throw
        /// here.
        /// </summary>
        public override int GetHashCode()
        {
            return FolderId.GetHashCode() + BaseName.GetHashCode();
        }

        #endregion object Members

        /// <summary>
        /// Used for the GMDS to determine the sharding of an object metadata
        /// </summary>
        /// <remarks>This should exactly the same algorithm as in the dotnet. don't change it to cure warnings :)</remarks>
        public int FileStoreDistributionHash
        {
            get
            {
                lock (this)
                {
                    // Zero marks "not yet computed", which is why a computed hash of zero is
                    // turned into one below.
                    if (fileStoreDistributionHash == 0)
                    {
                        //here, this will call the instance ToString()-method
                        string s = ToString();
                        // generation of a hash code with the djb2 algo
                        int hash = s.Length;
                        // djb2 over the serialized id, seeded with its length and wrapping
                        // silently on overflow; hash times 33 plus the character code. For "1:a",
                        // length 3: 3 to 148, then 148 to 4942, then 4942 to 163183.
                        for (int i = 0; i < s.Length; i++)
                        {
                            hash = ((hash << 5) + hash) + s[i];
                        }
                        // Keeps zero free as the "not computed" marker so the value is not
                        // recomputed on every call.
                        if (hash == 0) hash = 1;
                        fileStoreDistributionHash = hash;
                    }
                }

                return fileStoreDistributionHash;
            }
        }

        /// <summary>
        /// Returns a general 64bit hash code for this instance.
        /// </summary>
        public long LongHash
        {
            get
            {
                lock (this)
                {
                    // Same djb2 steps as FileStoreDistributionHash, but in 64 bits, so long
                    // strings give a different value once the 32-bit form wraps.
                    if (longHash == 0)
                    {
                        //here, this will call the instance ToString()-method
                        string s = ToString();
                        // generation of a hash code with the djb2 algo
                        long hash = s.Length;
                        for (int i = 0; i < s.Length; i++)
                        {
                            hash = ((hash << 5) + hash) + s[i];
                        }
                        if (longHash == 0) longHash = 1;
                        longHash = (long)hash;
                    }
                }
                return longHash;
            }
        }
    }
}
