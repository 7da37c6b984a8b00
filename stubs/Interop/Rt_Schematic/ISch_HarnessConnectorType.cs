// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessConnectorType.
namespace Rt_Schematic
{
    public interface ISch_HarnessConnectorType : ISch_ComplexText
    {
        ISch_BasicContainer GetState_SchBasicContainer();
    }
}
