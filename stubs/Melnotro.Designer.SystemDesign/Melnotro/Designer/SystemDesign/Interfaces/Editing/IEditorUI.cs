// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Editing.IEditorUI: the editor window.
namespace Melnotro.Designer.SystemDesign.Interfaces.Editing
{
    public interface IEditorUI
    {
        IEditorActions Actions { get; }
    }
}
