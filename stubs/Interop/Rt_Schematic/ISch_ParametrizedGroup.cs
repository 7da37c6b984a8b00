// Stand-in for the host's interop interface Rt_Schematic.ISch_ParametrizedGroup.
namespace Rt_Schematic
{
    public interface ISch_ParametrizedGroup : ISch_GraphicalObject
    {
        bool Add_Parameter(string name, string value, out ISch_Parameter parameter);
        void Remove_Parameter(ISch_Parameter parameter);
    }
}
