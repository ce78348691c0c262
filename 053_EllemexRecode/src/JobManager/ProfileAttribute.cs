using System;
using System.Globalization;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// A setting of a profile (container, codec, frame rate …): its value, which is stored as text
    /// in the profile files.
    /// </summary>
    public class ProfileAttribute<T>
    {
        public T ID { get; set; }

        /// <summary>
        /// The value as a number (an enum value's number, e.g. 29970 for FrameRate_29970); 0 when
        /// not set.
        /// </summary>
        public int NumValue
        {
            get { return ID == null ? 0 : Convert.ToInt32(ID, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Sets the value from its text: an enum name or number, or a number; text that is not a
        /// value of the type leaves the value as it was.
        /// </summary>
        public void LoadFromString(string value)
        {
            T parsed;
            if (TryParse(value, out parsed))
            {
                ID = parsed;
            }
        }

        /// <summary>
        /// The value as text, as LoadFromString reads it back; empty when not set.
        /// </summary>
        public string SaveToString()
        {
            return ID == null ? string.Empty : Convert.ToString(ID, CultureInfo.InvariantCulture);
        }

        internal static bool TryParse(string text, out T value)
        {
            value = default(T);
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                object parsed = type.IsEnum
                    ? Enum.Parse(type, text.Trim(), true)
                    : Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
                value = (T)parsed;
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
    }
}
