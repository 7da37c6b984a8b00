using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    // Common interface for fake connection items - for NetEmpty, BusEmpty, SignalHarnessEmpty
    // This interface is used for Indexed lookup mechanism, to not treat fake connection items as a regular ConnectionItems
    public interface IConnectionEmpty
    {
        Point GetLocation();
    }
}
