/*
 * Stores typed property values under IPropertyKey keys in one dictionary, guarded by a single
 * lock. Setters box values into the dictionary, and typed getters unbox them through
 * GetGenericObject. Byte arrays are the special case. Arrays set through SetPathData may hold a
 * small encoded file path, and the first read swaps in that file's contents. Arrays set through
 * SetBytes are returned as stored. handledBinaryProperties records which keys need no further path
 * check, and Union merges both the values and that set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using Ellemex.Framework.Toolkit;
using System.IO;
using Ellemex.Framework.SmmContracts;


using System.Collections;
using System.Text;

namespace Ellemex.Framework.SmmBasics
{
  /// <summary>
  /// Exposed to COM under a fixed GUID; the Com* members give non-generic IEnumerable forms of the
  /// string-list and key-list accessors.
  /// </summary>
  [ComVisible(true)]
  [Guid("F06386A1-80E7-427B-9D01-72E4363E3DDC")]
  public class PropertyContainer : IPropertyContainer
  {
    /// <summary>
    /// Upper size limit for a byte array to count as a path; arrays over 1024 bytes are always
    /// returned as plain data.
    /// </summary>
    const int binarySizeThreshold = 1024;

    private Dictionary<IPropertyKey, object> internalContainer;

    public PropertyContainer()
    {
      internalContainer = new Dictionary<IPropertyKey, object>();
    }

    /// <summary>
    /// Used by Union to wrap a dictionary it has already built, so the new container takes that
    /// dictionary without a further copy.
    /// </summary>
    private PropertyContainer(Dictionary<IPropertyKey, object> internalContainer)
    {
      this.internalContainer = internalContainer;
    }

    /// <summary>
    /// Guards both internalContainer and handledBinaryProperties; HandleBytes relies on its callers
    /// already holding it.
    /// </summary>
    private readonly object containerLocker = new object();

    public bool Remove(IPropertyKey propertyKey)
    {
      lock (containerLocker) {
        return internalContainer.Remove(propertyKey);
      }
    }

    /// <summary>
    /// Routes DateTime to SetTimestamp, so it is stored in UTC, and byte[] to SetBytes, so it is
    /// never read as a path. Any other value is stored as is, with its runtime type.
    /// </summary>
    public void SetObject(IPropertyKey propertyKey, object value)
    {
      if (value == null) {
        throw new ArgumentNullException("value");
      }

      if (value.GetType() == typeof(DateTime)) {
        SetTimestamp(propertyKey, (DateTime)value);
        return;
      }
      if (value.GetType() == typeof(byte[])) {
        SetBytes(propertyKey, (byte[])value);
        return;
      }

      lock (containerLocker) {
        internalContainer[propertyKey] = value;
      }
    }

    public void SetString(IPropertyKey propertyKey, string value)
    {
      if (value == null) {
        throw new ArgumentNullException("value");
      }

      lock (containerLocker) {
        internalContainer[propertyKey] = value;
      }
    }

    public void SetInt32(IPropertyKey propertyKey, int value)
    {
      lock (containerLocker) {
        internalContainer[propertyKey] = value;
      }
    }

    public void SetBoolean(IPropertyKey propertyKey, bool value)
    {
      lock (containerLocker) {
        internalContainer[propertyKey] = value ? true : false;
      }
    }

    public void SetDouble(IPropertyKey propertyKey, double value)
    {
      lock (containerLocker) {
        internalContainer[propertyKey] = value;
      }
    }

    public void SetInt64(IPropertyKey propertyKey, long value)
    {
      lock (containerLocker) {
        internalContainer[propertyKey] = value;
      }
    }

    /// <summary>
    /// Conversion happens before storing, so GetTimestamp always returns UTC; for example, a value
    /// of Kind Local comes back shifted to Kind Utc.
    /// </summary>
    public void SetTimestamp(IPropertyKey propertyKey, DateTime time)
    {
      lock (containerLocker) {
        time = time.ToUniversalTime();
        internalContainer[propertyKey] = time;
      }
    }

    public void SetDimension(IPropertyKey propertyKey, Dimension dimension)
    {
      lock (containerLocker) {
        internalContainer[propertyKey] = dimension;
      }
    }

    /// <summary>
    /// Marking the key as handled means HandleBytes never treats these bytes as a path, even if
    /// they happen to match the path layout.
    /// </summary>
    public void SetBytes(IPropertyKey propertyKey, byte[] value)
    {
      if (value == null) {
        throw new ArgumentNullException("value");
      }
      lock (containerLocker) {
        handledBinaryProperties.Add(propertyKey);
        internalContainer[propertyKey] = value;
      }
    }

    /// <summary>
    /// Stores the enumerable reference passed in, so later changes to a mutable list show through
    /// GetStringList.
    /// </summary>
    public void SetStringList(IPropertyKey propertyKey, IEnumerable<string> strings)
    {
      if (strings == null) {
        throw new ArgumentNullException("strings");
      }
      lock (containerLocker) {
        internalContainer[propertyKey] = strings;
      }
    }

    /// <summary>
    /// A missing key throws ArgumentException. A stored byte[] goes through HandleBytes, so the
    /// first read of path data may load a file and replace the stored value.
    /// </summary>
    public object GetGenericObject(IPropertyKey propertyKey)
    {
      if (propertyKey == null) {
        throw new ArgumentNullException("propertyKey");
      }
      lock (containerLocker) {
        if (internalContainer.TryGetValue(propertyKey, out object result)) {
          if (result.GetType() == typeof(byte[])) {
            return HandleBytes(propertyKey, (byte[])result);
          }
          return result;
        }

        throw new ArgumentException("propertyKey not found:" + propertyKey.ToString());
      }
    }

    /// <summary>
    /// Same lookup as GetGenericObject, but a missing key yields null instead of an exception.
    /// </summary>
    public object TryGetObject(IPropertyKey propertyKey)
    {
      lock (containerLocker) {
        if (internalContainer.TryGetValue(propertyKey, out object result)) {
          if (result.GetType() == typeof(byte[])) {
            return HandleBytes(propertyKey, (byte[])result);
          }
          return result;
        }
        return null;
      }
    }

    /// <summary>
    /// Typed getters unbox the stored object, so the stored type must match exactly; GetInt32 on a
    /// value stored with SetInt64 throws InvalidCastException.
    /// </summary>
    public string GetString(IPropertyKey propertyKey)
    {
      return (string)GetGenericObject(propertyKey);
    }

    public int GetInt32(IPropertyKey propertyKey)
    {
      return (int)GetGenericObject(propertyKey);
    }

    public bool GetBoolean(IPropertyKey propertyKey)
    {
      return (bool)GetGenericObject(propertyKey);
    }

    public double GetDouble(IPropertyKey propertyKey)
    {
      return (double)GetGenericObject(propertyKey);
    }

    public long GetInt64(IPropertyKey propertyKey)
    {
      return (long)GetGenericObject(propertyKey);
    }

    public DateTime GetTimestamp(IPropertyKey propertyKey)
    {
      return (DateTime)GetGenericObject(propertyKey);
    }

    public Dimension GetDimension(IPropertyKey propertyKey)
    {
      return (Dimension)GetGenericObject(propertyKey);
    }

    public byte[] GetBytes(IPropertyKey propertyKey)
    {
      return (byte[])GetGenericObject(propertyKey);
    }

    public IEnumerable<string> GetStringList(IPropertyKey propertyKey)
    {
      return (IEnumerable<string>)GetGenericObject(propertyKey);
    }

    public bool HasProperty(IPropertyKey propertyKey)
    {
      lock (containerLocker) {
        return internalContainer.ContainsKey(propertyKey);
      }
    }

    /// <summary>
    /// Returns a copy of the keys taken under the lock, so callers can iterate while other threads
    /// add or remove properties.
    /// </summary>
    public IEnumerable<IPropertyKey> PropertyList {
      get {
        List<IPropertyKey> propertyKeyList;
        lock (containerLocker) {
          propertyKeyList = new List<IPropertyKey>(internalContainer.Count);
          propertyKeyList.AddRange(internalContainer.Keys);
        }
        return propertyKeyList;
      }
    }

    /// <summary>
    /// Reports the stored runtime type without path resolution, so path data reports byte[].
    /// </summary>
    public Type GetTypeInfo(IPropertyKey propertyKey)
    {
      lock (containerLocker) {
        if (internalContainer.TryGetValue(propertyKey, out object result)) {
          return result.GetType();
        }
        throw new ArgumentException("propertyKey not found");
      }
    }

    /// <summary>
    /// Builds a new container holding this container's entries plus those of second whose keys are
    /// missing here; on a duplicate key, this container's value wins. Values are shared by
    /// reference, not deep-copied. Only a PropertyContainer is accepted as second.
    /// </summary>
    public IPropertyContainer Union(IPropertyContainer second)
    {
      lock (containerLocker) {
        PropertyContainer newContainer = null;
        PropertyContainer inAdditional = second as PropertyContainer;
        if (inAdditional == null) {
          throw new NotImplementedException("Different implementation of IPropertyContainer");
        }

        if (internalContainer.Any()) {
          Dictionary<IPropertyKey, object> newInternalContainer = new Dictionary<IPropertyKey, object>(internalContainer);
          newContainer = new PropertyContainer(newInternalContainer);
          foreach (KeyValuePair<IPropertyKey, object> pair in inAdditional.internalContainer) {
            if (!internalContainer.ContainsKey(pair.Key)) {
              newContainer.internalContainer[pair.Key] = pair.Value;
            }
          }
        }
        else {
          // With no entries here, the result is a copy of second's dictionary.
          Dictionary<IPropertyKey, object> newInternalContainer = new Dictionary<IPropertyKey, object>(inAdditional.internalContainer);
          newContainer = new PropertyContainer(newInternalContainer);
        }
        // The merged handled set follows the same rule as the values: this container's flags, plus
        // second's flags only for keys that came from second.
        newContainer.handledBinaryProperties = new HashSet<IPropertyKey>(handledBinaryProperties);
        foreach (IPropertyKey key in inAdditional.handledBinaryProperties) {
          if (!internalContainer.ContainsKey(key)) {
            newContainer.handledBinaryProperties.Add(key);
          }
        }
        return newContainer;
      }
    }

    public IEnumerable ComPropertyList {
      get {
        return this.PropertyList;
      }
    }

    public bool IsEmpty {
      get {
        return !internalContainer.Any();
      }
    }

    /// <summary>
    /// A sequence that is not already IEnumerable&lt;string&gt; is converted by casting each
    /// element to string into a new list; null reaches SetStringList and throws.
    /// </summary>
    public void ComSetStringList(IPropertyKey propertyKey, IEnumerable strings)
    {
      this.SetStringList(propertyKey, strings as IEnumerable<string> ?? strings?.Cast<string>().ToList());
    }

    public IEnumerable ComGetStringList(IPropertyKey propertyKey)
    {
      return this.GetStringList(propertyKey);
    }

    /// <summary>
    /// Unlike SetBytes, this clears the handled flag, so the next read checks whether the bytes
    /// encode a file path to load.
    /// </summary>
    public void SetPathData(IPropertyKey propertyKey, byte[] value)
    {
      if (value == null) {
        throw new ArgumentNullException("value");
      }

      lock (containerLocker) {
        handledBinaryProperties.Remove(propertyKey);
        internalContainer[propertyKey] = value;
      }
    }


    /// <summary>
    /// Reads every value through GetGenericObject, so printing the container can open referenced
    /// files and replace path data with file contents.
    /// </summary>
    public override string ToString()
    {
      StringBuilder result = new StringBuilder();
      foreach (var key in PropertyList) {
        result.Append(key);
        result.Append(":");
        object value = GetGenericObject(key);
        if (value.GetType() == typeof(byte[])) {
          result.Append("bytes");
        }
        else {
          result.Append(value);
        }
        result.Append(", \n");
      }
      return result.ToString();
    }

    /// <summary>
    /// If the valueData is a valid path, read the value from the referenced file.
    /// </summary>
    private byte[] HandleBytes(IPropertyKey key, byte[] valueData)
    {
      // Each key is examined once. If the bytes decode to a path, the file is read in full and
      // stored in place of the path bytes. The key is then marked handled, whether or not a path
      // was found.
      if (!handledBinaryProperties.Contains(key)) {
        string path = GetPath(valueData, key);
        if (path != null) {
          try {
            using (BinaryReader binaryReader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))) {
              valueData = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
              if (valueData != null) {
                // Replacing the stored value means later reads return the file contents without
                // reopening the file.
                internalContainer[key] = valueData;
              }
            }
          }
          catch (IOException) {
            // A file that cannot be opened or read becomes an empty array and a logged error, and
            // is not retried on later reads.
            valueData = new byte[] { };
            internalContainer[key] = valueData;
            Logger.Error($"Can't open binary file: '{path}'");
          }
        }
        handledBinaryProperties.Add(key);
      }
      return valueData;
    }

    /// <summary>
    /// Keys whose byte value needs no path check: set by SetBytes and after the first HandleBytes
    /// pass, cleared by SetPathData.
    /// </summary>
    private HashSet<IPropertyKey> handledBinaryProperties = new HashSet<IPropertyKey>();

    /// <summary>
    /// A valid path is defined like this:
    /// - starts with the hashcode of the key (4 bytes)
    /// - then is the UTF-8 encoded path
    /// - it is smaller than binarySizeThreshold
    /// - it has at least one character besides the starting bytes
    /// - valid and valid file name on the file system
    /// </summary>
    private static string GetPath(byte[] data, IPropertyKey key)
    {
      // Requires 5 to 1024 bytes, which leaves a 4-byte key hash plus at least one path byte; for
      // example, a 24-byte array gives a 20-byte path.
      if (data.Length > binarySizeThreshold || data.Length <= 4) {
        return null;
      }
      // The first four bytes must equal the key's hash code as read by BitConverter, which ties
      // the path bytes to the key they were written for.
      if (key.GetHashCode() != BitConverter.ToInt32(data, 0)) {
        return null;
      }

      string path = Encoding.UTF8.GetString(data, 4, data.Length - 4);
      string result = null;
      try {
        // Accepts only a path already in full, normalized form; a relative path expands to
        // something different and is rejected. Paths that GetFullPath rejects with one of the
        // listed exceptions also yield null.
        if (Path.GetFullPath(path) == path) {
          result = path;
        }
      }
      catch (ArgumentException) { }
      catch (NotSupportedException) { }
      catch (PathTooLongException) { }
      return result;
    }
  }
}
