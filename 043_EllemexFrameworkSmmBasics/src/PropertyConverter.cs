/*
 * Writes a property container to a binary stream and reads it back. For each property, the stream
 * holds a key id, an optional custom key name, a TypeCode byte and the value; object values add a
 * subtype byte from TypeCodeEx. A short end mark closes the block. The writer can ask an
 * IBinaryDataHandler to move large byte arrays out as links, and the reader asks the handler to
 * turn them back into data. The reader can filter by key set, and can skip unknown entries from
 * streams older than Version.
 */
using System;
using System.IO;
using Ellemex.Framework.SmmContracts;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace Ellemex.Framework.SmmBasics
{
  public static class PropertyConverter
  {
    /// <summary>
    /// Equals the numeric value of the last TypeCodeEx member, 3; readers compare the stream's
    /// version with it to decide whether an unknown type is corruption.
    /// </summary>
    public static short Version { get { return (short)TypeCodeEx.StringList; } }
    const short endOfStreamPropertyMark = 0x5345; // 'SE'

    /// <summary>
    /// These numeric values are written to streams, so the member order must stay fixed.
    /// </summary>
    private enum TypeCodeEx
    {
      Bytes,
      Dimension,
      Link,
      StringList,
    }

    /// <summary>
    /// Writes the count, then each property, then the end mark. Byte arrays go out inline as Bytes
    /// or, when a handler is given, as Link. With the default binaryThreshold of 0, every non-empty
    /// array becomes a link.
    /// </summary>
    public static void WritePropertiesToStream(IPropertyContainer propertyContainer, BinaryWriter binaryWriter, IBinaryDataHandler handler = null, string suffix = null, int binaryThreshold = 0)
    {
      if (propertyContainer == null) {
        throw new ArgumentNullException("propertyContainer");
      }
      if (binaryWriter == null) {
        throw new ArgumentNullException("binaryWriter");
      }
      // The count comes first so the reader knows how many entries follow before the end mark.
      binaryWriter.Write(propertyContainer.PropertyList.Count());
      foreach (IPropertyKey key in propertyContainer.PropertyList) {
        binaryWriter.Write((int)key.Key);
        // Custom keys have no predefined id, so their name follows the id and the reader uses it
        // to rebuild the key.
        if (key.Key == PredefinedPropertyKey.None) {
          binaryWriter.Write(key.PropertyName);
        }

        object value = propertyContainer.GetGenericObject(key);
        Type type = propertyContainer.GetTypeInfo(key);
        TypeCode typeCode = Type.GetTypeCode(type);
        // The type code byte comes before the value, and the reader uses it to decide how to read
        // or skip the value.
        binaryWriter.Write((byte)typeCode);
        switch (typeCode) {
          case TypeCode.String:
            try {
              // BinaryWriter writes a length-prefixed string; if the encoder cannot encode it,
              // "??" is written instead, so the stream stays readable.
              binaryWriter.Write((string)value);
            }
            catch (EncoderFallbackException) {
              binaryWriter.Write("??");
            }
            break;
          case TypeCode.Int32:
            binaryWriter.Write((int)value);
            break;
          case TypeCode.Boolean:
            binaryWriter.Write((bool)value);
            break;
          case TypeCode.Double:
            binaryWriter.Write((double)value);
            break;
          case TypeCode.Int64:
            binaryWriter.Write((long)value);
            break;
          case TypeCode.DateTime:
            // ToBinary keeps the DateTime Kind, so DateTime.FromBinary in the reader restores the
            // same value.
            binaryWriter.Write(((DateTime)value).ToBinary());
            break;
          case TypeCode.Object:
            // Write Bytes
            if (type == typeof(byte[])) {
              byte[] v = (byte[])value;

              // 0: Bytes
              // 2: Link

              if (handler == null) {
                // Without a handler, data is always written inline.
                binaryWriter.Write((byte)TypeCodeEx.Bytes);
              }
              else {
                // never hurts to double check
                if (handler.IsPropertyPath(key)) {
                  // Keys the handler already treats as paths are marked Link, and their bytes are
                  // written unchanged.
                  binaryWriter.Write((byte)TypeCodeEx.Link);
                }
                else {
                  // Arrays up to the threshold stay inline; for example, with a threshold of 1024,
                  // a 2000-byte array is handed to the handler and written as Link.
                  if (v.Count() <= binaryThreshold) {
                    binaryWriter.Write((byte)TypeCodeEx.Bytes);
                  }
                  else {
                    binaryWriter.Write((byte)TypeCodeEx.Link);
                    // The handler's returned bytes replace the data, so the length and content
                    // written below are the link's, not the original array's.
                    v = handler.SerializeBytesInProperty(v, key, suffix);
                  }
                }
              }

              // Length prefix lets the reader read or skip the block in one step.
              binaryWriter.Write(v.Length);
              binaryWriter.Write(v);
            }
            else if (type == typeof(Dimension)) {
              binaryWriter.Write((byte)TypeCodeEx.Dimension);
              binaryWriter.Write(((Dimension)value).Width);
              binaryWriter.Write(((Dimension)value).Height);
            }
            else if (value is IEnumerable<string>) {
              binaryWriter.Write((byte)TypeCodeEx.StringList);
              IEnumerable<string> strings = value as IEnumerable<string>;

              // Item count first, then each string length-prefixed, matching the reader's loop.
              binaryWriter.Write(strings.Count());
              foreach (string s in strings) {
                binaryWriter.Write(s);
              }
            }
            break;
          // Types not listed get only their type code byte and no value.
          default:
            break;
        }
      }

      // The reader checks this mark after the last entry to detect a truncated or misaligned
      // block.
      binaryWriter.Write(endOfStreamPropertyMark);
    }

    /// <summary>
    /// Reads entries into the container. If keySet is null or empty, every key is kept; otherwise
    /// only listed keys are kept. Unknown, unwanted or unreadable entries are skipped by their
    /// known sizes. A premature stream end or a wrong end mark raises SmmDataCorruptException.
    /// </summary>
    public static void ReadPropertiesFromStream(IPropertyContainer propertyContainer, BinaryReader binaryReader, short propertyVersion, IEnumerable<IPropertyKey> keySet, IBinaryDataHandler handler)
    {
      if (propertyContainer == null) {
        throw new ArgumentNullException("propertyContainer");
      }
      if (binaryReader == null) {
        throw new ArgumentNullException("binaryReader");
      }
      try {
        int count = binaryReader.ReadInt32();
        for (int i = 0; i < count; ++i) {
          // Read out all the data
          PredefinedPropertyKey key = (PredefinedPropertyKey)binaryReader.ReadInt32();
          IPropertyKey propertyKey = null;
          if (key != PredefinedPropertyKey.None) {
            try {
              // A predefined id the factory rejects becomes null, so its value is skipped instead
              // of failing the whole block.
              propertyKey = PropertyKeyFactory.Create(key);
            }
            catch (SmmException) { propertyKey = null; }
          }
          else {
            // The custom key name comes before the type byte, mirroring the writer.
            string customKeyName = binaryReader.ReadString();
            propertyKey = PropertyKeyFactory.CreateFromCustomKey(customKeyName);
          }
          TypeCode typeCode = (TypeCode)binaryReader.ReadByte();

          bool skipByteBlock = false;
          // A null key, or a key outside a non-empty keySet, sends the entry to the skip path
          // below.
          if (propertyKey != null && (keySet == null || !keySet.Any() || keySet.Contains(propertyKey))) {
            switch (typeCode) {
              case TypeCode.String:
                propertyContainer.SetString(propertyKey, binaryReader.ReadString());
                break;
              case TypeCode.Int32:
                propertyContainer.SetInt32(propertyKey, binaryReader.ReadInt32());
                break;
              case TypeCode.Boolean:
                propertyContainer.SetBoolean(propertyKey, binaryReader.ReadBoolean());
                break;
              case TypeCode.Double:
                propertyContainer.SetDouble(propertyKey, binaryReader.ReadDouble());
                break;
              case TypeCode.Int64:
                propertyContainer.SetInt64(propertyKey, binaryReader.ReadInt64());
                break;
              case TypeCode.DateTime:
                propertyContainer.SetTimestamp(propertyKey, DateTime.FromBinary(binaryReader.ReadInt64()));
                break;
              case TypeCode.Object:
                TypeCodeEx objectTypeCode = (TypeCodeEx)binaryReader.ReadByte();
                // SetPathData exists only on the concrete class, so both byte-array cases go
                // through this cast.
                PropertyContainer propertyContainerImpl = propertyContainer as PropertyContainer;
                switch (objectTypeCode) {
                  // Inline bytes are stored with SetPathData, so on first read the container
                  // checks whether they encode a file path.
                  case TypeCodeEx.Bytes: {
                      // read bytes
                      int length = binaryReader.ReadInt32();
                      // Only use this branch on all old contianers that have bytes stored in them.
                      // All collectionFile that contain binary data are collectionFileList files
                      // They were transzcoded with older version of SMM and don't need the new API.
                      propertyContainerImpl.SetPathData(propertyKey, binaryReader.ReadBytes(length));
                    }
                    break;
                  case TypeCodeEx.Dimension:
                    // read Dimension
                    propertyContainer.SetDimension(propertyKey, new Dimension() { Width = binaryReader.ReadInt32(), Height = binaryReader.ReadInt32() });
                    break;
                  case TypeCodeEx.Link: {
                      // read Link
                      int length = binaryReader.ReadInt32();
                      byte[] data = binaryReader.ReadBytes(length);

                      // The link bytes are read before this check, so the stream position is past
                      // the entry when the exception is thrown.
                      if (handler == null) {
                        throw new ArgumentNullException("handler");
                      }

                      // The handler turns the stored link bytes back into the property data, which
                      // is then stored as path data.
                      data = handler.DeserializeBytesInProperty(data, propertyKey);
                      // and scatter (ingest in DFC)
                      propertyContainerImpl.SetPathData(propertyKey, data);
                    }
                    break;
                  case TypeCodeEx.StringList: {
                      // read StringList
                      int length = binaryReader.ReadInt32();
                      List<string> data = new List<string>();
                      for (int j = 0; j < length; ++j) {
                        data.Add(binaryReader.ReadString());
                      }                        
                      propertyContainer.SetStringList(propertyKey, data);
                    }
                    break;
                  default:
                    // A stream at or above the current version should hold only known subtypes, so
                    // an unknown one is treated as corruption; older streams just skip it.
                    if (propertyVersion >= Version) {
                      throw new SmmDataCorruptException("unexpected property type");
                    }
                    skipByteBlock = true;
                    break;
                }
                break;
              default:
                if (propertyVersion >= Version) {
                  throw new SmmDataCorruptException("unexpected property type");
                }
                skipByteBlock = true;
                skipByteBlock = true;
                break;
            }
          }
          else {
            skipByteBlock = true;
          }
          // Skipping must consume exactly the bytes the writer produced, or every later entry and
          // the end mark are misread. Seek needs a seekable stream.
          if (skipByteBlock) {
            switch (typeCode) {
              case TypeCode.String:
                binaryReader.ReadString();
                break;
              case TypeCode.Int32:
                // Fixed sizes match the writer: int 4 bytes, bool 1, double, long and DateTime
                // binary 8.
                binaryReader.BaseStream.Seek(4, SeekOrigin.Current);
                break;
              case TypeCode.Boolean:
                binaryReader.BaseStream.Seek(1, SeekOrigin.Current);
                break;
              case TypeCode.Double:
                binaryReader.BaseStream.Seek(8, SeekOrigin.Current);
                break;
              case TypeCode.Int64:
                binaryReader.BaseStream.Seek(8, SeekOrigin.Current);
                break;
              case TypeCode.DateTime:
                binaryReader.BaseStream.Seek(8, SeekOrigin.Current);
                break;
              case TypeCode.Object:
                TypeCodeEx objectTypeCode = (TypeCodeEx)binaryReader.ReadByte();
                switch (objectTypeCode) {
                  case TypeCodeEx.Bytes:
                    // read bytes
                    binaryReader.BaseStream.Seek(binaryReader.ReadInt32(), SeekOrigin.Current);
                    break;
                  case TypeCodeEx.Dimension:
                    // read Dimension
                    binaryReader.BaseStream.Seek(8, SeekOrigin.Current);
                    break;
                  case TypeCodeEx.Link:
                    // read Link
                    binaryReader.BaseStream.Seek(binaryReader.ReadInt32(), SeekOrigin.Current);
                    break;
                  case TypeCodeEx.StringList:
                    // read StringList
                    int length = binaryReader.ReadInt32();
                    for (int j = 0; j < length; ++j) {
                      binaryReader.ReadString();
                    }
                    break;
                  // An unknown subtype skips nothing past its subtype byte.
                  default:
                    break;
                }
                break;
              default:
                // An unknown type code is assumed to carry an int length prefix followed by that
                // many bytes.
                binaryReader.BaseStream.Seek(binaryReader.ReadInt32(), SeekOrigin.Current);
                break;
            }
          }
        }
        {
          // The end mark must follow the last entry; a mismatch means the count or an entry size
          // was wrong.
          short endMark = binaryReader.ReadInt16();
          if (endMark != endOfStreamPropertyMark) {
            throw new SmmDataCorruptException("metadata block missing end of property");
          }

        }
      }
      catch (EndOfStreamException except) {
        // A truncated stream is reported as corrupt data, with the original exception kept as the
        // inner exception.
        throw new SmmDataCorruptException("meeting end of metadata block unexpected", except);
      }
    }
  }
}
