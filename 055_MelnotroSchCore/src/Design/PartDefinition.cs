/*
 * Holds a library symbol part and maps a pin's position relative to the symbol onto sheet
 * coordinates. The pin offset is first rotated by the given quarter turn about the origin, then
 * shifted by the placement point, and finally reflected horizontally about that point when
 * mirrored. The constructor only passes its arguments on to the base part.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;
using Melnotro.Sch.Layer2Base.Extensions;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Design
{
    // definition of a schematic library symbol component
    public class PartDefinition : Part
    {
        public PartDefinition(Layer2Id id, ISchDataComponent schData, List<Pin> list) : base(id, schData, list)
        {
        }

        /// <summary>
        /// Rotation happens before mirroring, so the mirror flips the offset after it has been
        /// rotated. Example: a pin at (10, 5) placed at (100, 50) with eRotate90 becomes (-5, 10),
        /// is shifted to (95, 60), and mirroring turns it into (105, 60).
        /// </summary>
        public Layer2Base.Design.Geometry.Point GetLocation(PinBase pin, Layer2Base.Design.Geometry.Point location, TRotationBy90 orientation, bool isMirrored)
        {
            int x = pin.Location.X;
            int y = pin.Location.Y;

            switch (orientation)
            {
                case TRotationBy90.eRotate90:
                {
                    int newX = x;
                    x = -y;
                    y = newX;
                    break;
                }
                case TRotationBy90.eRotate270:
                {
                    int newX = x;
                    x = y;
                    y = -newX;
                    break;
                }
                case TRotationBy90.eRotate180:
                {
                    x = -x;
                    y = -y;
                    break;
                }
                case TRotationBy90.eRotate0:
                    break;
            }

            x += location.X;
            y += location.Y;


            if (isMirrored)
            {
                // Reflecting about the vertical line through location.X is the same as negating
                // the rotated X offset. Y is left unchanged.
                x = location.X - (x - location.X);
            }

            return new Layer2Base.Design.Geometry.Point(x, y);
        }
    }
}
