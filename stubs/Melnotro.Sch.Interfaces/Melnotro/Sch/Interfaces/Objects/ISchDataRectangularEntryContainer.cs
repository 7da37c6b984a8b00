// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataRectangularEntryContainer.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataRectangularEntryContainer : ISchDataGraphicalObject
    {
        void SetLineWidth(TSize argValue);
        TSize GetLineWidth();
        int GetXSize();
        void SetXSize(int argValue);
        int GetYSize();
        void SetYSize(int argValue);
    }
}
