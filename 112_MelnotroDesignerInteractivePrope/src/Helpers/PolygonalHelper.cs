/*
 * Reads and writes a polygonal object's location as the original coordinates of its segment with
 * Index 0. Objects that are in a PCB library but not on a board add a fixed 500000000 offset on
 * every read and subtract it on every write, so values round-trip. For example, OriginalX 1000
 * reads as 500001000, and writing 500002000 moves the object to X 2000. Each setter keeps the
 * other axis from the first segment's current original value. With no such segment, getters return
 * 0 and setters do nothing.
 */
using System;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public static class PolygonalHelper
    {
        public static int GetLocationX(IPolygonalObject parentObject)
        {
            var firstSegment = GetFirstSegment(parentObject);
            if (firstSegment == null)
            {
                return 0;
            }

            if (parentObject.IsInPcbLibrary && !parentObject.IsInBoard)
            {
                return (int)firstSegment.OriginalX + 500000000;
            }

            return (int)firstSegment.OriginalX;
        }

        public static void SetLocationX(IPolygonalObject parentObject, int newValue)
        {
            var firstSegment = GetFirstSegment(parentObject);
            if (firstSegment == null)
            {
                return;
            }

            if (parentObject.IsInPcbLibrary && !parentObject.IsInBoard)
            {
                parentObject.MoveToXY(newValue - 500000000, (int)firstSegment.OriginalY);
            }
            else
            {
                parentObject.MoveToXY((int)newValue, (int)firstSegment.OriginalY);
            }
        }

        public static int GetLocationY(IPolygonalObject parentObject)
        {
            var firstSegment = GetFirstSegment(parentObject);
            if (firstSegment == null)
            {
                return 0;
            }

            if (parentObject.IsInPcbLibrary && !parentObject.IsInBoard)
            {
                return (int)firstSegment.OriginalY + 500000000;
            }

            return (int)firstSegment.OriginalY;
        }

        public static void SetLocationY(IPolygonalObject parentObject, int newValue)
        {
            var firstSegment = GetFirstSegment(parentObject);
            if (firstSegment == null)
            {
                return;
            }

            if (parentObject.IsInPcbLibrary && !parentObject.IsInBoard)
            {
                parentObject.MoveToXY((int)firstSegment.OriginalX, newValue - 500000000);
            }
            else
            {
                parentObject.MoveToXY((int)firstSegment.OriginalX, newValue);
            }
        }

        /// <summary>
        /// Returns null for a null object or a null segment list. The segment is chosen by its
        /// Index property, not by its position in the list.
        /// </summary>
        private static PcbPolyEdgeInterfaceWrapper GetFirstSegment(IPolygonalObject parentObject)
        {
            if (parentObject is null)
            {
                return null;
            }

            var firstSegment = parentObject.PolySegments;
            if (firstSegment is null)
            {
                return null;
            }

            return firstSegment.FirstOrDefault(x => x.Index == 0);
        }
    }
}
