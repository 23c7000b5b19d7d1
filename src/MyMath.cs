/*
 * Gives random doubles spread evenly from min up to max, using one shared generator.
 */
using System;

namespace ChesterClean
{
    class MyMath
    {
        private static Random m_Rand = new Random();

        public static double RandomNumber(double min, double max)
        {
            return (max - min) * m_Rand.NextDouble() + min;
        }
    }
}
