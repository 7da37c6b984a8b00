// Stand-in for the host's Melnotro.Sch.Interfaces.Design.HarnessDocumentState: how far a harness document is loaded.
namespace Melnotro.Sch.Interfaces.Design
{
    public enum HarnessDocumentState
    {
        Unknown,
        Loading,
        Loaded,
        IsClosed
    }
}
