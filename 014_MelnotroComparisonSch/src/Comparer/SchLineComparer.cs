/*
 * Generic comparer for lines. It adds line width and line style to the graphical-object
 * properties, and the type parameter lets it serve any ISch_Line subtype.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchLineComparer<TObj> : SchGraphicalObjectComparer<TObj> where TObj : ISch_Line
    {
        public SchLineComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("LineWidth", obj => obj.GetState_LineWidth());
            RegisterProperty("LineStyle", obj => obj.GetState_LineStyle());
        }
    }
}
