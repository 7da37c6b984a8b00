/*
 * Extends the basic-polyline comparison for ISch_Polyline with start and end line shapes and the
 * line-shape size, registered after the base properties.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    // Interface: ISch_Polyline
    // Parent: SchBasicPolyline
    internal class SchPolylineComparer : SchBasicPolylineComparer<ISch_Polyline>
    {
        public SchPolylineComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty<TLineShape>("StartLineShape", obj => obj.GetState_StartLineShape());
            RegisterProperty<TLineShape>("EndLineShape", obj => obj.GetState_EndLineShape());
            RegisterProperty<TSize>("LineShapeSize", obj => obj.GetState_LineShapeSize());
        }
    }
}
