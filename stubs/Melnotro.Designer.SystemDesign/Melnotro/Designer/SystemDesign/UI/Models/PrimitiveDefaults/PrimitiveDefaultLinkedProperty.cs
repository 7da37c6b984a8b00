// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults.PrimitiveDefaultLinkedProperty: the default look of a linked property label.
using Melnotro.Designer.SystemDesign.UI.Graphics.Font;

namespace Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults
{
    public class PrimitiveDefaultLinkedProperty
    {
        public string Name { get; set; }
        public FontStyle Font { get; set; }

        public PrimitiveDefaultLinkedProperty Clone() => new PrimitiveDefaultLinkedProperty { Name = Name, Font = Font };
    }
}
