// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataEllipse.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataEllipse : ISchDataGraphicalObject
    {
        int GetSecondaryRadius();
        TSize GetLineWidth();
        void SetLineWidth(TSize argValue);
    }
}
