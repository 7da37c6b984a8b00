/*
 * Holds an integer X/Y pair with value equality: two points are equal only when both coordinates
 * match, and the hash is built from both coordinates so equal points hash alike.
 */
using System;
using System.Runtime.CompilerServices;

namespace Melnotro.Comparison.Pcb
{
    public struct CoordPoint
    {
        public int X { get; set; }
        public int Y { get; set; }

        public CoordPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public override bool Equals(Object obj)
        {
            if (obj is CoordPoint)
            {
                var pt = (CoordPoint)obj;
                return X == pt.X && Y == pt.Y;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode()
        {
            // Adds the two coordinate hashes; equal X and Y always give equal sums, which keeps
            // this consistent with Equals.
            return X.GetHashCode() + Y.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", X, Y);
        }
    }
}
