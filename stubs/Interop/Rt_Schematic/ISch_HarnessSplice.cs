// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessSplice.
namespace Rt_Schematic
{
    public interface ISch_HarnessSplice : ISch_GraphicalObject
    {
        ISch_BasicContainer GetState_SchBasicContainer();
        THarnessSpliceStyle GetState_Style();
        void SetState_Style(THarnessSpliceStyle value);
        uint GetState_BorderColor();
        void SetState_BorderColor(uint value);
    }
}
