// Stand-in for the host's interop interface Rt_Schematic.ISch_PowerObject.
namespace Rt_Schematic
{
    public interface ISch_PowerObject : ISch_Label
    {
        string GetState_Handle();
        TPowerObjectStyle GetState_Style();
        bool GetState_ShowNetName();
        void SetState_Style(TPowerObjectStyle value);
    }
}
