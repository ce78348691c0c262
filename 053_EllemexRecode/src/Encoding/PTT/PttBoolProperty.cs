/*
 * Maps a numeric PTT property to bool: on read any nonzero value, such as 2 or -1, is true, and on
 * write true and false become 1 and 0.
 */
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts.Encoding;
using System;
using System.Text;

namespace Ellemex.Recode.Encoding.PTT
{
    public class PttBoolProperty : PttEncoderProperty<bool>
    {
        protected override bool Convert(object value)
        {
            return (System.Convert.ToInt64(value) == 0 ? false : true);
        }

        protected override object ConvertBack(bool value)
        {
            return value ? 1 : 0;
        }

        public PttBoolProperty(INMProfilePropertyContainer container, string propertyName)
            : base(container, propertyName)
        {

        }
    }
}
