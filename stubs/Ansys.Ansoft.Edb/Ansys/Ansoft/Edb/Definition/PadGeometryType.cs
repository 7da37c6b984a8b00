// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Definition.PadGeometryType: the shapes of pads and holes.
namespace Ansys.Ansoft.Edb.Definition
{
    public enum PadGeometryType
    {
        kAuto,
        kCircle,
        kRectangle,
        kRoundedRectangle,
        kPolygon,
        kThermalAntipad
    }
}
