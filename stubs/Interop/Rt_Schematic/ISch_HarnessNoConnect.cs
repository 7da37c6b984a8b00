// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessNoConnect.
namespace Rt_Schematic
{
    public interface ISch_HarnessNoConnect : ISch_NoERC, ISch_Label
    {
        TNoERCSymbol GetState_Style();
        void SetState_Style(TNoERCSymbol value);
        bool GetState_ShowName();
        void SetState_ShowName(bool value);
        long GetState_StripLength();
        void SetState_StripLength(long value);
        long GetState_PullOffLength();
        void SetState_PullOffLength(long value);
    }
}
