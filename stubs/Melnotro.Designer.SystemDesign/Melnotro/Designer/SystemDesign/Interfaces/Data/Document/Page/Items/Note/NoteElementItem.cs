// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Note.NoteElementItem: one line of a note.
namespace Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Note
{
    public class NoteElementItem
    {
        public string Text { get; set; }
    }
}
