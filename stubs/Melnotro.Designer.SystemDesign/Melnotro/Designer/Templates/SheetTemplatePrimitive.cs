// Stand-in for the system-design editor's Melnotro.Designer.Templates.SheetTemplatePrimitive: the base of template primitives.
using System.Windows;

namespace Melnotro.Designer.Templates
{
    public class SheetTemplatePrimitive
    {
        public Rect Rect { get; set; }
    }
}
