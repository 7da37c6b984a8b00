// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.IStringSizeCalculator.
using Basic;
using rt_basic;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface IStringSizeCalculator
    {
        TCoordRect GetStringBounds(TLocation location, string s, int fontId);
    }
}
