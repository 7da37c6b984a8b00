// Stand-in for the host's interop enum Rt_Schematic.TPowerObjectStyle.
namespace Rt_Schematic
{
    public enum TPowerObjectStyle
    {
        Arrow,
        Bar,
        Circle,
        GndEarth,
        GndPower,
        GndSignal,
        POS_GOSTArrow,
        POS_GOSTBar,
        POS_GOSTGndEarth,
        POS_GOSTGndPower,
        Wave,
        ePowerArrow,
        ePowerBar,
        ePowerWave,
        ePowerCirle,
        ePowerGND,
        ePowerGndPowerGround,
        ePowerGndSignalGround,
        ePowerSignalGround,
        ePowerGndEarthRound,
        ePowerGndEarthStandard,
        ePowerGndEarthStealth
    }
}
