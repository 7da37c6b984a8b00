// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.NoteElementItemData: the saved form of a drawing item.
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class NoteElementItemData
    {
        public string Text { get; set; }
    }
}
