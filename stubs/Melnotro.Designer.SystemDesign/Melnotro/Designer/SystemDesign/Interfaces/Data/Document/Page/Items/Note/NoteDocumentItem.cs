// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Note.NoteDocumentItem: a note.
using FontStyle = Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontStyle;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Note
{
    public class NoteDocumentItem : DrawingDocumentItem
    {
        public NoteDocumentItem() { }

        public NoteDocumentItem(int id) : base(id) { }

        public FontStyle TitleFont { get; set; }
        public FontStyle ElementFont { get; set; }
    }
}
