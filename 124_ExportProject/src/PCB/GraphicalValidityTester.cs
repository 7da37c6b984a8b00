/*
 * Static checks that decide whether an exported PCB or graphite object has any drawable content.
 * Board, contour, layer, via and uni always pass, while the other checks fail on zero sizes,
 * zero-length spans or empty child collections.
 */
using ExportProject.PCB.Dto;
using ExportProject.PCB.Dto.Graphite;

namespace ExportProject.PCB;

internal class GraphicalValidityTester
{
    public static bool TestArc(Arc arc)
    {
        return (arc.Radius != 0) && (arc.LineWidth != 0);
    }

    public static bool TestBoard(ExportProject.PCB.Dto.Board board)
    {
        return true;
    }

    public static bool TestComponent(Component component)
    {
        return (component.Arcs.Count != 0) || (component.Tracks.Count != 0) || (component.Texts.Count != 0);
    }

    public static bool TestConnection(Connection connection)
    {
        return !((connection.X1 == connection.X2) && (connection.Y1 == connection.Y2));
    }

    public static bool TestContour(Contour contour)
    {
        return true;
    }

    public static bool TestFill(Fill fill)
    {
        return (fill.Height != 0) || (fill.Width != 0);
    }

    public static bool TestLayer(Layer layer)
    {
        return true;
    }

    public static bool TestNet(Net net)
    {
        return (net.Arcs.Count != 0) || (net.Tracks.Count != 0);
    }

    public static bool TestPad(Pad pad)
    {
        // A pad passes with a positive size on both axes, or with any positive mask expansion or
        // hole dimension; for example SizeX 0 and HoleSize 10 still passes.
        return ((pad.SizeX > 0 && pad.SizeY > 0) || (pad.SolderMaskExpansion > 0 || pad.PasteMaskExpansion > 0 || pad.HoleLength > 0 || pad.HoleSize > 0));
    }

    public static bool TestPolygon(Polygon polygon)
    {
        return (polygon.Regions.Count != 0) && (polygon.Points.Count != 0);
    }

    public static bool TestRegion(Region region)
    {
        return region.Contours.Count != 0;
    }

    public static bool TestText(Text text)
    {
        // TrueForAll is true for an empty Polygons list, so text with no polygons passes only if
        // it has Unis.
        return !text.Polygons.TrueForAll(polygon => polygon.Regions.Count == 0)
               ||
               text.Unis.Count != 0;
    }

    public static bool TestTrack(Track track)
    {
        // Fails when both endpoints are equal (zero length) or when the width is zero.
        return (track.X1 != track.X2 || track.Y1 != track.Y2) && track.Width != 0;
    }

    public static bool TestVia(Via via)
    {
        return true;
    }

    public static bool TestUni(Uni uni)
    {
        return true;
    }
}
