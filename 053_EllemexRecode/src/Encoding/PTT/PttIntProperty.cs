/*
 * Reads a PTT property as Int32 and writes it back unchanged.
 */
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts.Encoding;
using System;
using System.Text;

namespace Ellemex.Recode.Encoding.PTT
{
    public class PttIntProperty : PttEncoderProperty<Int32>
    {

        protected override int Convert(object value)
        {
            return System.Convert.ToInt32(value);
        }

        protected override object ConvertBack(Int32 value)
        {
            return value;
        }

        public PttIntProperty(INMProfilePropertyContainer container, string propertyName)
            : base(container, propertyName)
        {

        }

        /// <summary>
        /// When the container restricts the property to a range, the value is checked against that
        /// range; any other restriction falls back to the base check.
        /// </summary>
        public override bool SupportsValue(int value)
        {
            if (Restriction != PropertyRestriction.Range)
                return base.SupportsValue(value);
            return RangeHelpers.IsValueInRange(SupportedRange, value);
        }
    }
}
