// Stand-in for the host's interop enum Rt_Schematic.TPinItemMode.
namespace Rt_Schematic
{
    public enum TPinItemMode
    {
        eCustomFont,
        PinItemModeCustom,
        PinItemModePinDefault,
        ePinItemMode_Default = PinItemModePinDefault,
        ePinItemMode_Custom = PinItemModeCustom,
        Automatic = PinItemModePinDefault,
        Manual = PinItemModeCustom
    }
}
