/*
 * A COM-visible integer width and height pair with a fixed GUID, whose text form does not depend
 * on the current culture.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Ellemex.Framework.SmmContracts
{
    [Guid("55B4D809-E3DA-4285-9BAC-DB9B1637F0EB")]
    [ComVisible(true)]
    public struct Dimension
    {
        public int Width;
        public int Height;

        /// <summary>
        /// Invariant culture keeps the digits stable everywhere; for example, Width 640 and Height
        /// 480 give "W:640 H:480".
        /// </summary>
        public override string ToString()
        {
            return
                "W:" +
                Width.ToString(CultureInfo.InvariantCulture) +" " +
                "H:" +
                Height.ToString(CultureInfo.InvariantCulture);
        }
    }

}
