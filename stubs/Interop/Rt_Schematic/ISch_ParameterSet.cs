// Stand-in for the host's interop interface Rt_Schematic.ISch_ParameterSet.
namespace Rt_Schematic
{
    public interface ISch_ParameterSet : ISch_ParametrizedGroup
    {
        TRotationBy90 GetState_Orientation();
        TParameterSetStyle GetState_Style();
        string GetState_Name();
        void SetState_Name(string value);
        void SetState_Orientation(TRotationBy90 value);
        void SetState_Style(TParameterSetStyle value);
    }
}
