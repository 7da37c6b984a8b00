/*
 * Abstract base for complex-text comparers that adds auto-position, horizontal and vertical text
 * anchors and the hidden flag on top of the label comparer's properties; concrete subclasses
 * inherit all four.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal abstract class SchComplexTextComparer<TObj> : SchLabelComparer<TObj> where TObj : ISch_ComplexText
    {
        public SchComplexTextComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("Autoposition", obj => obj.GetState_Autoposition());
            RegisterProperty("TextHorzAnchor", obj => obj.GetState_TextHorzAnchor());
            RegisterProperty("TextVertAnchor", obj => obj.GetState_TextVertAnchor());
            RegisterProperty("IsHidden", obj => obj.GetState_IsHidden());
        }
    }
}
