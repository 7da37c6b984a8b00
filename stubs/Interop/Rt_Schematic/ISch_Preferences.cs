// Stand-in for the host's interop interface Rt_Schematic.ISch_Preferences: the schematic server's preferences.
namespace Rt_Schematic
{
    public interface ISch_Preferences : SCHInterfaces.IPreferences
    {
        string Get_LibMenuID();
    }
}
