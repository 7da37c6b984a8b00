// Stand-in for the host's interop interface Rt_Schematic.ISch_Splice.
namespace Rt_Schematic
{
    public interface ISch_Splice : ISch_Label
    {
        TSpliceObjectStyle GetState_Style();
        void SetState_Style(TSpliceObjectStyle value);
    }
}
