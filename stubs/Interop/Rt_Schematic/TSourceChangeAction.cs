// Stand-in for the host's interop enum Rt_Schematic.TSourceChangeAction.
namespace Rt_Schematic
{
    public enum TSourceChangeAction
    {
        SCA_Undefined,
        SCA_Cancel,
        SCA_UpdateData,
        SCA_UpdateDataAndPos,
        SCA_SelectNew,
        eSourceChangeAction_Cancel = SCA_Cancel
    }
}
