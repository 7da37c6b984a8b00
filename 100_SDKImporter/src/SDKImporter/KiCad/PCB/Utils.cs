/*
 * Converts degrees to radians: 180 gives π.
 */
using System;

namespace SDKImporter.KiCad.PCB
{
    internal static class Utils
    {
        public static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
