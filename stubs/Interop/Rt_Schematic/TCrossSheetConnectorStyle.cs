// Stand-in for the host's interop enum Rt_Schematic.TCrossSheetConnectorStyle.
namespace Rt_Schematic
{
    public enum TCrossSheetConnectorStyle
    {
        eStyleLeft,
        eStyleRight,
        ccsCustom
    }
}
