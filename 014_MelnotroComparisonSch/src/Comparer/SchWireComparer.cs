using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    /// <summary>
    /// Comparer objects for wires.
    /// A polyline consisting of a series of vertices.
    /// </summary>
    internal class SchWireComparer<TObj> : SchBasicPolylineComparer<TObj> where TObj : ISch_Wire
    {
        public SchWireComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        /// <summary>
        /// Registers nothing beyond the base polyline properties, so wires are compared only by
        /// what the base polyline comparer registers.
        /// </summary>
        protected override void RegisterProperties()
        {
            base.RegisterProperties();
        }
    }
}
