/*
 * Immutable vector of doubles that backs every instance with a private array no caller can reach.
 * Constructors copy their input and ToArray hands out a copy, so no outside change reaches the
 * stored values. Scaling, sum and difference return new vectors, and the dot product returns a
 * scalar. Binary operators require equal lengths and throw ArgumentException otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DotNet.Utils.MathExt
{
    public sealed class Vector : IFormattable
    {
        private readonly double[] _data;

        /// <summary>
        /// Builds the empty vector returned by Zero.
        /// </summary>
        private Vector()
        {
            _data = new double[0];
        }

        public Vector(params double[] data)
        {
            // Cloning keeps later changes to the caller's array, including a params array, out of
            // this vector.
            _data = (double[])data.Clone();
        }

        public Vector(IEnumerable<double> data)
        {
            _data = data.ToArray();
        }

        public int Length
        {
            get { return _data.Length; }
        }

        public double[] ToArray()
        {
            return (double[]) _data.Clone();
        }

        public double this[int index]
        {
            get { return _data[index]; }
        }

        public override string ToString()
        {
            // Components are joined by commas with no brackets; under a culture with a dot decimal
            // separator, components 1 and 2.5 give "1,2.5".
            return String.Join(",", _data.Select(d => d.ToString()));
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return String.Join(",", _data.Select(d => d.ToString(format, formatProvider)));
        }

        public double Magnitude()
        {
            return Math.Sqrt(MagnitudeSquared());
        }

        public double MagnitudeSquared()
        {
            // Sum of squares; for (3,4) this is 25, so Magnitude gives 5.
            return _data.Sum(d => d * d);
        }

        public Vector Normalized()
        {
            var mag = Magnitude();
            // For (3,4) this gives (0.6,0.8); an all-zero vector has magnitude 0, so 1/0 is
            // infinity and each component becomes NaN.
            return ((1 / mag) * this);
        }

        #region operators
        public static Vector operator *(double left, Vector right)
        {
            return new Vector(right._data.Select(d => left * d));
        }

        public static Vector operator *(Vector left, double right)
        {
            return new Vector(left._data.Select(d => d * right));
        }

        /// <summary>
        /// Dot product, e.g. (1,2)·(3,4) = 1*3 + 2*4 = 11.
        /// </summary>
        public static double operator *(Vector left, Vector right)
        {
            if (left.Length != right.Length) throw new ArgumentException("Dot product requires that both vectors are of same length");

            var result = 0d;
            for (var i = 0; i < left.Length; i++)
                result += left[i] * right[i];
            return result;
        }

        public static Vector operator +(Vector left, Vector right)
        {
            if (left.Length != right.Length) throw new ArgumentException("Sum requires that both vectors are of same length");

            // The length check matters because Zip stops at the shorter sequence and would
            // otherwise drop components silently.
            return new Vector(left._data.Zip(right._data, (a, b) => a + b).ToArray());
        }

        public static Vector operator -(Vector left, Vector right)
        {
            if (left.Length != right.Length) throw new ArgumentException("Difference requires that both vectors are of same length");

            return new Vector(left._data.Zip(right._data, (a, b) => a - b).ToArray());
        }

        public static Vector Zero
        {
            // Returns a new vector of length 0, so adding it to a non-empty vector fails the
            // length check.
            get { return new Vector(); }
        }
        #endregion operators
    }
}
