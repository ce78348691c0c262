using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// A setting of a master profile: its value and the values the profile allows, which the
    /// profile editors offer.
    /// </summary>
    public class ProfileAttributeExtended<T> : ProfileAttribute<T>
    {
        private readonly List<T> _supportedIDs = new List<T>();

        public IEnumerable<T> SupportedIDs
        {
            get { return _supportedIDs; }
        }

        public IEnumerable<ProfileAttributeItem<T>> SupportedItems
        {
            get { return _supportedIDs.Select(ProfileAttributeItem<T>.Get).ToList(); }
        }

        /// <summary>
        /// Sets the allowed values from a comma separated list; values that do not parse are left
        /// out.
        /// </summary>
        public void LoadSupportedFromString(string values)
        {
            _supportedIDs.Clear();
            if (string.IsNullOrEmpty(values))
            {
                return;
            }
            foreach (var text in values.Split(','))
            {
                T value;
                if (TryParse(text, out value) && !_supportedIDs.Contains(value))
                {
                    _supportedIDs.Add(value);
                    ProfileAttributeItem<T>.Get(value);
                }
            }
        }

        public string SaveSupportedToString()
        {
            return string.Join(",", _supportedIDs.Select(id => Convert.ToString(id, CultureInfo.InvariantCulture)));
        }

        public void CopySupportedFrom(ProfileAttributeExtended<T> other)
        {
            _supportedIDs.Clear();
            _supportedIDs.AddRange(other._supportedIDs);
        }
    }
}
