// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// ProfilePropertyValues: the values a property of a profile of the plain engine takes: any ("infinite"), so it
// has no list and no range.
namespace NMTTranscoderLib
{
    internal class ProfilePropertyValues : INMProfilePropertyValues
    {
        internal static readonly ProfilePropertyValues Infinite = new ProfilePropertyValues();

        public string RestrictionType
        {
            get { return "RestrictionType.Infinite"; }
        }

        public INMProfilePropertyValueList ValueList
        {
            get { return null; }
        }

        public object Min
        {
            get { return null; }
        }

        public object Max
        {
            get { return null; }
        }

        public object Alignment
        {
            get { return null; }
        }
    }
}
