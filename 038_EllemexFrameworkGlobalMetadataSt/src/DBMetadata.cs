/*
 * Represents one metadata record as a bag of named values in which only the properties that were
 * assigned appear in AvailableValues. Each typed property reads and writes its own entry. Reading
 * a missing entry gives null, and assigning null is ignored, so the properties can add or replace
 * an entry but never remove one. Static tables convert values to text and convert raw stored
 * values back to typed values, with bools as 0 or 1 and times as ticks. Equality compares the
 * record content field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.GlobalMetadataStore
{
    internal class DBMetadata : IEquatable<DBMetadata>
    {
        /// <summary>
        /// Keyed by field name. Values are stored boxed as the non-nullable type, such as long or
        /// bool.
        /// </summary>
        private Dictionary<string, object> availableValues = new Dictionary<string, object>(); 
        public DBMetadata() { }

        #region property
        public long? PKMediaObject
        {
            get { return this.GetValue<long?>("PKMediaObject"); }
            set { if (value.HasValue) SetValue("PKMediaObject", value.Value); }
        }

        public string ObjectId
        {
            get { return this.GetValue<string>("ObjectId"); }
            set { if (value != null) SetValue("ObjectId", value); }
        }

        public bool? IsDeleted
        {
            get { return this.GetValue<bool?>("IsDeleted"); }
            set { if (value.HasValue) SetValue("IsDeleted", value.Value); }
        }

        public long? LastChangeIndex
        {
            // Stored under the name LastChangedIndex, which differs from the property name; code
            // that reads AvailableValues directly must use the stored name.
            get { return this.GetValue<long?>("LastChangedIndex"); }
            set { if (value.HasValue) SetValue("LastChangedIndex", value.Value); }
        }

        public byte[] Metadata
        {
            get { return this.GetValue<byte[]>("Metadata"); }
            set { if (value != null) SetValue("Metadata", value); }
        }

        public long? Size
        {
            get { return this.GetValue<long?>("Size"); }
            set { if (value.HasValue) SetValue("Size", value.Value); }
        }

        public DateTime? FileModificationTime
        {
            get { return this.GetValue<DateTime?>("FileModificationTime"); }
            set { if (value.HasValue) SetValue("FileModificationTime", value.Value); }
        }

        public bool? IsPoisoned
        {
            get { return this.GetValue<bool?>("IsPoisoned"); }
            set { if (value.HasValue) SetValue("IsPoisoned", value.Value); }
        }

        public bool? IsLimitedByLicense
        {
            get { return this.GetValue<bool?>("IsLimitedByLicense"); }
            set { if (value.HasValue) SetValue("IsLimitedByLicense", value.Value); }
        }

        public byte[] ExtractedFields
        {
            get { return this.GetValue<byte[]>("ExtractedFields"); }
            set { if (value != null) SetValue("ExtractedFields", value); }
        }

        public long? ExtractorVersion
        {
            get { return this.GetValue<long?>("ExtractorVersion"); }
            set { if (value.HasValue) SetValue("ExtractorVersion", value.Value); }
        }

        public byte[] DeletedFields
        {
            get { return this.GetValue<byte[]>("DeletedFields"); }
            set { if (value != null) SetValue("DeletedFields", value); }
        }

        public byte[] SourceTypes
        {
            get { return this.GetValue<byte[]>("SourceTypes"); }
            set { if (value != null) SetValue("SourceTypes", value); }
        }
        #endregion
        /// <summary>
        /// Returns the live dictionary itself, so callers see and can change which fields are set.
        /// </summary>
        public Dictionary<string, object> AvailableValues
        {
            get { return this.availableValues; }
        }

        private T GetValue<T>(string field)
        {
            T value = default(T);
            object valObj = null;
            // The cast unboxes the stored object, so it works only when the stored type matches T
            // or its underlying type; for example, a boxed long read as long? gives the value.
            if (this.availableValues.TryGetValue(field, out valObj))
                value = (T)valObj;
            return value;
        }

        private void SetValue<T>(string field, T value)
        {
            // For the value types passed by the setters this test is always true; the setters' own
            // null checks do the real filtering.
            if (value != null)
                this.availableValues[field] = value;
        }

        /// <summary>
        /// specialFields, specialFromFuncs and specialToFuncs are parallel arrays: each function
        /// entry belongs to the field at the same index, so all three must keep the same order and
        /// length.
        /// </summary>
        private static string[] specialFields = { "IsDeleted", "Metadata", "FileModificationTime", "IsPoisoned", "IsLimitedByLicense", 
                                     "ExtractedFields", "DeletedFields", "SourceTypes" };
        #region convert

        private static Func<object, string>[] specialFromFuncs = { ConvertFromBool, ConvertFromBytes, ConvertFromDateTime, 
                                     ConvertFromBool, ConvertFromBool, ConvertFromBytes, ConvertFromBytes, ConvertFromBytes 
                                                        };
        /// <summary>
        /// A null entry makes ConvertToValue return the value unchanged.
        /// </summary>
        private static Func<object, object>[] specialToFuncs = { ConvertToBool, null, ConvertToDateTime, 
                                     ConvertToBool, ConvertToBool, null, null, null 
                                                        };
        private static Dictionary<string, Func<object, string>> propertyConvertFroms;
        private static Dictionary<string, Func<object, object>> propertyConvertTos;
        /// <summary>
        /// Builds the two lookups by index from the parallel arrays. Null converters are kept as
        /// entries and skipped when called.
        /// </summary>
        static DBMetadata()
        {
            propertyConvertFroms = new Dictionary<string, Func<object, string>>(specialFields.Length);
            for (int ix = 0; ix < specialFields.Length; ++ix)
                propertyConvertFroms[specialFields[ix]] = specialFromFuncs[ix];
            propertyConvertTos = new Dictionary<string, Func<object, object>>(specialFields.Length);
            for (int ix = 0; ix < specialFields.Length; ++ix)
                propertyConvertTos[specialFields[ix]] = specialToFuncs[ix];
        }

        public static object ConvertToBool(object value)
        {
            // Unboxes to long, so the input must be a boxed long. Any nonzero value is true, so 0
            // gives false and 2 gives true.
            return ((long)value != 0);
        }
        public static object ConvertToDateTime(object value)
        {
            // Reads the long as ticks, so 0 gives DateTime.MinValue.
            return new DateTime((long)value);
        }
        static string ConvertFromBool(object value)
        {
            // true becomes 1 and false becomes 0, formatted with the invariant culture.
            return Convert.ToInt32((bool)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        static string ConvertFromDateTime(object value)
        {
            return ((DateTime)value).Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        static string ConvertFromBytes(object value)
        {
            // Every byte array becomes the literal ? whatever its content.
            return "?";
        }
        // param field isn't redundant!!
        public static string ConvertToString(string field, object value)
        {
            Func<object, string> func = null;
            if (propertyConvertFroms.TryGetValue(field, out func) && (func != null))
                return func(value);
            else
            {
                if (field == "ObjectId")
                    return "\"" + value.ToString() + "\"";
                return value.ToString();
            }
        }
        // param field isn't redundant!!
        public static object ConvertToValue(string field, object value)
        {
            Func<object, object> func = null;
            if (propertyConvertTos.TryGetValue(field, out func) && (func != null))
                return func(value);
            else
                return value;
        }

        #endregion
        /// <summary>
        /// Sets all thirteen properties to non-null defaults, so every field name is present in
        /// AvailableValues; values of 0, false or an empty array are still stored because only null
        /// is ignored.
        /// </summary>
        public static DBMetadata Create4GetAllMetadata()
        {
            DBMetadata metadata = new DBMetadata()
            {
                PKMediaObject = 0,
                ObjectId = string.Empty,
                IsDeleted = false,      
                Metadata = new byte[0],      
                FileModificationTime = DateTime.MinValue,
                Size = 0,
                IsPoisoned = false,
                LastChangeIndex = 0,
                IsLimitedByLicense = false,
                ExtractedFields = new byte[0],
                ExtractorVersion = 0,
                DeletedFields = new byte[0],
                SourceTypes = new byte[0]
            };
            return metadata;
        }

        /// <summary>
        /// Returns true for the same array or for both null, false when exactly one is null, and
        /// otherwise compares the contents element by element.
        /// </summary>
        static bool SequenceEqual(byte[] one, byte[] other)
        {
            if (ReferenceEquals(one, other))
                return true;
            if ((one != null) && (other != null))
                return one.SequenceEqual(other);
            return false;
        }

        #region IEquatable<DBMetadata> Members

        /// <summary>
        /// Nullable Equals treats two unset values as equal, so two records that both lack a field
        /// match on that field; PKMediaObject and LastChangeIndex are not compared.
        /// </summary>
        public bool Equals(DBMetadata other)
        {
            bool isEqual = false;
            if (other != null)
            {
                if (this.FileModificationTime.Equals(other.FileModificationTime)
                    && string.Equals(this.ObjectId, other.ObjectId)
                    && this.IsDeleted.Equals(other.IsDeleted)
                    && SequenceEqual(this.Metadata, other.Metadata) 
                    && this.Size.Equals(other.Size)
                    && this.IsPoisoned.Equals(other.IsPoisoned)
                    && this.IsLimitedByLicense.Equals(other.IsLimitedByLicense)
                    && SequenceEqual(this.ExtractedFields, other.ExtractedFields)
                    && this.ExtractorVersion.Equals(other.ExtractorVersion)
                    && SequenceEqual(this.DeletedFields, other.DeletedFields)
                    && SequenceEqual(this.SourceTypes, other.SourceTypes)
                    )
                    isEqual = true;
            }
            return isEqual;
        }

        #endregion
    }
}
