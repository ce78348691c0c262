using System.Collections.Generic;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// One value a profile attribute can take, as the profile editors list it: its id, its caption
    /// and its licence state. There is one item per value (dict), shared by all profiles.
    /// </summary>
    public class ProfileAttributeItem<T>
    {
        public static readonly Dictionary<T, ProfileAttributeItem<T>> dict = new Dictionary<T, ProfileAttributeItem<T>>();

        private ProfileAttributeItem(T id)
        {
            ID = id;
            Caption = id == null ? string.Empty : id.ToString();
            LicenseLim = RecodeLimitationState.LimOK;
        }

        public T ID { get; private set; }

        public string Caption { get; set; }

        /// <summary>
        /// The licence state of the value (for codecs); set by EncoderLicenseHandling.
        /// </summary>
        public RecodeLimitationState LicenseLim { get; set; }

        public bool IsBlocked { get; set; }

        /// <summary>
        /// The value as a number (an enum value's number).
        /// </summary>
        public int NumValue
        {
            get { return ID == null ? 0 : System.Convert.ToInt32(ID, System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The item of the value, made on first use.
        /// </summary>
        public static ProfileAttributeItem<T> Get(T id)
        {
            lock (dict)
            {
                ProfileAttributeItem<T> item;
                if (!dict.TryGetValue(id, out item))
                {
                    item = new ProfileAttributeItem<T>(id);
                    dict.Add(id, item);
                }
                return item;
            }
        }

        public override string ToString()
        {
            return Caption;
        }
    }
}
