// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessBundle.
namespace Rt_Schematic
{
    public interface ISch_HarnessBundle : ISch_Wire, ISch_ParametrizedGroup
    {
        long GetState_Length();
        void SetState_Length(long value);
        long GetState_DrawnLength();
        bool GetState_IsLengthSetManually();
        void SetState_IsLengthSetManually(bool value);
        bool GetState_ShowBreakSymbol();
        void SetState_ShowBreakSymbol(bool value);
    }
}
