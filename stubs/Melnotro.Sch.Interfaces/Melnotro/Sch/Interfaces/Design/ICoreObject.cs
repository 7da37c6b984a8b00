// Stand-in for the host's Melnotro.Sch.Interfaces.Design.ICoreObject: an object of the schematic core model.
namespace Melnotro.Sch.Interfaces.Design
{
    public interface ICoreObject
    {
    }
}
