// Stand-in for the host's interop interface DMObjectInteraction.Interfaces.INote: a note of a compiled document.
namespace DMObjectInteraction.Interfaces
{
    public interface INote : RT_Workspace.ITextFrame
    {
    }
}
