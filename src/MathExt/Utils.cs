/*
 * Compares doubles within a tolerance.
 */
using System;

namespace DotNet.Utils.MathExt
{
    public class Utils
    {
        public static bool IsEqual(double a, double b, double tolerance)
        {
            // Both tests are strict: with 1, 1.5 and tolerance 0.5, both methods return false.
            return Math.Abs(a - b) < tolerance;
        }

        public static bool IsNotEqual(double a, double b, double tolerance)
        {
            return Math.Abs(a - b) > tolerance;
        }
    }
}
