// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Editing.IEditorActions: the questions the editor asks the user.
namespace Melnotro.Designer.SystemDesign.Interfaces.Editing
{
    public interface IEditorActions
    {
        bool AskConfirmationToDeleteConnection();
    }
}
