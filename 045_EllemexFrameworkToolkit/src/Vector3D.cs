/*
 * A three-component vector of doubles backed by an array that other code can reach through the
 * implicit conversion.
 */
using System;
using System.Globalization;

namespace Ellemex.Framework.Toolkit
{
    public class Vector3D
    {
        double[] values = new double[3];

        public Vector3D()
        {
        }

        public Vector3D(double a, double b, double c)
        {
            values[0] = a;
            values[1] = b;
            values[2] = c;
        }

        public Vector3D(double[] vals)
        {
            if (vals.Length != 3) throw new FrameworkException("Vector3D");
            // Keeps the caller's array, not a copy; the implicit conversion below returns that
            // same array, so writing to it changes the vector.
            values = vals;
        }

        public static implicit operator Double[](Vector3D v)
        {
            return v.values;
        }

        public double this[int index]
        {
            get
            {
                return values[index];
            }
            set
            {
                values[index] = value;
            }
        }

        public double ScalarMultiply(Vector3D other)
        {
            double result = 0;
            // Dot product: for example, (1, 2, 3) with (4, 5, 6) gives 32.
            for (int i = 0; i < values.Length; ++i)
            {
                result += values[i] * other.values[i];
            }
            return result;
        }

        public double Length()
        {
            // Square root of the dot product with itself: (3, 4, 0) has length 5.
            double len = this.ScalarMultiply(this);
            return System.Math.Sqrt(len);
        }

        public override string ToString()
        {
            // The invariant culture keeps '.' as the decimal separator, as in (0.5, 1, 2).
            string p = string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", values[0], values[1], values[2]);
            return p;
        }
    }
}
