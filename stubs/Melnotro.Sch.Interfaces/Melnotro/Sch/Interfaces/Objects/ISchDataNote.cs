// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataNote: a text frame shown as a note.
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataNote : ISchDataTextFrame
    {
    }
}
