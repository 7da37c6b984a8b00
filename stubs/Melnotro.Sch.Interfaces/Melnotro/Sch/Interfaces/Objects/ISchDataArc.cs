// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataArc.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataArc : ISchDataGraphicalObject
    {
        void SetStartAngle(double argValue);
        void SetRadius(int argValue);
        void SetLineWidth(TSize argValue);
        void SetEndAngle(double argValue);
        double GetStartAngle();
        double GetEndAngle();
        int GetRadius();
        TSize GetLineWidth();
    }
}
