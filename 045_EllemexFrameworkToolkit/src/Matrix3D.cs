/*
 * A 3x3 matrix of doubles used for rotations. Factory methods build rotation matrices from angles,
 * and Multiply applies a matrix to a vector or scales it. The first index is the row, so a vector
 * is multiplied as a column on the right.
 */
using System;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// An implementation of rotation matrix for three dimensional space.
    /// See: http://en.wikipedia.org/wiki/Rotation_matrix
    /// </summary>
    public class Matrix3D
    {
        double[,] values;

        public Matrix3D()
        {
            values = new double[3, 3];
        }

        public Matrix3D(double[,] vals)
        {
            values = new double[3, 3];
            if (vals.Length != 9) throw new FrameworkException("Matrix3D");
            // Keeps the caller's array rather than a copy, so later changes to that array alter
            // this matrix; the length check counts all elements, 9 for a 3x3 array.
            values = vals;
        }

        public Vector3D Multiply(Vector3D vector)
        {
            // The implicit conversion hands over the vector's own array, which is only read here;
            // the result is wrapped in a new Vector3D.
            double[] vec2 = vector;
            double[] tmp = Multiply(vec2);
            var vector2 = new Vector3D(tmp);
            return vector2;
        }

        public double[] Multiply(double[] vector)
        {
            double[] tmp;

            tmp = new double[3];

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // tmp[i] is the dot product of row i with the vector. Example:
                    // RotationAroundX(pi/2) times (0, 1, 0) gives (0, about 6e-17, 1), a quarter
                    // turn of the y axis onto z.
                    tmp[i] += vector[j] * values[i, j];
                }
            }

            return tmp;
        }

        public Matrix3D Multiply(Double factor)
        {
            // Returns a new matrix and leaves this one unchanged.
            Matrix3D result = new Matrix3D();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    result.values[i, j] = values[i, j] * factor;
                }
            }
            return result;
        }

        public static Matrix3D Unity()
        {
            Matrix3D m = new Matrix3D(new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } });
            return m;
        }

        public static Matrix3D RotationAroundX(double angleInRad)
        {
            Matrix3D m;
            double[,] mm = new double[,] { { 1, 0, 0 }, { 0, Math.Cos(angleInRad), -Math.Sin(angleInRad) }, { 0, Math.Sin(angleInRad), Math.Cos(angleInRad) } };
            m = new Matrix3D(mm);
            return m;
        }

        public static Matrix3D RandomRotationMatrix()
        {
            Random R = new Random();
            // Each angle is uniform in [0, 2pi).
            double angleX = R.NextDouble() * System.Math.PI * 2.0;
            double angleY = R.NextDouble() * System.Math.PI * 2.0;
            double angleZ = R.NextDouble() * System.Math.PI * 2.0;
            return RotationMatrix(angleX, angleY, angleZ);
        }

        public static Matrix3D RandomRotationMatrix2()
        {
            Random R = new Random();
            // Each angle is one of 0, pi/2, pi or 3pi/2, giving 64 angle combinations whose
            // entries are 0 or plus or minus 1 up to rounding error.
            double angleX = (R.Next(4)) * System.Math.PI / 2.0;
            double angleY = (R.Next(4)) * System.Math.PI / 2.0;
            double angleZ = (R.Next(4)) * System.Math.PI / 2.0;
            return RotationMatrix(angleX, angleY, angleZ);
        }

        public static Matrix3D RotationMatrix(double psi, double theta, double phi)
        {
            double cpsi = System.Math.Cos(psi);
            double spsi = System.Math.Sin(psi);
            double cphi = System.Math.Cos(phi);
            double sphi = System.Math.Sin(phi);
            double ctheta = System.Math.Cos(theta);
            double stheta = System.Math.Sin(theta);
            Matrix3D result;
            // Equals Rz(psi) times Rx(theta) times Rz(phi), a z-x-z rotation. With all angles 0 it
            // is the identity, and with only theta set it matches RotationAroundX(theta).
            double[,] mm = new double[,]{
                {cpsi * cphi - spsi * ctheta * sphi, -cpsi * sphi - spsi * ctheta * cphi, spsi * stheta},
                {spsi * cphi + cpsi * ctheta * sphi, -spsi * sphi + cpsi * ctheta * cphi, -cpsi * stheta},
                {stheta * sphi, stheta * cphi, ctheta}
            };
            result = new Matrix3D(mm);
            return result;
        }
    }
}
