/*
 * Computes where a pin ends by moving its start location by the pin length along the direction set
 * by its 90-degree rotation.
 */
using System;
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;
using rt_basic;

namespace Melnotro.Sch.DataModel.Objects.Extensions;

public static class SchDataPinExtensions
{
    public static TLocation GetEndLocation(this ISchDataPin pin)
    {
        TLocation endLocation;

        var startLocation = pin.GetLocation();
        var length = pin.GetPinLength();

        // A rotation of 0 adds the length to X, 90 adds it to Y, 180 subtracts it from X, and 270
        // subtracts it from Y. For example, a pin at (100, 50) with length 30 at 90 ends at (100,
        // 80). Any other orientation value throws ArgumentOutOfRangeException.
        switch (pin.GetOrientation())
        {
            case TRotationBy90.eRotate0:
                endLocation = new TLocation { X = startLocation.X + length, Y = startLocation.Y };
                break;
            case TRotationBy90.eRotate90:
                endLocation = new TLocation { X = startLocation.X, Y = startLocation.Y + length };
                break;
            case TRotationBy90.eRotate180:
                endLocation = new TLocation { X = startLocation.X - length, Y = startLocation.Y };
                break;
            case TRotationBy90.eRotate270:
                endLocation = new TLocation { X = startLocation.X, Y = startLocation.Y - length };
                break;
            default:
                throw new ArgumentOutOfRangeException($"Unhandled value for pin orientation: {pin.GetOrientation()}");
        }

        return endLocation;
    }
}
