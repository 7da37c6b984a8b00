// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataSymbol.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSymbol
    {
        void SetSymbol(TIeeeSymbol argValue);
        void SetScaleFactor(int argValue);
        void SetOrientation(TRotationBy90 argValue);
        void SetLineWidth(TSize argValue);
        void SetIsMirrored(bool argValue);
    }
}
