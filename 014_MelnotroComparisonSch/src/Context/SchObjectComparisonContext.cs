namespace Melnotro.Comparison.Sch.Context
{
    /// <summary>
    /// Used for the first stage of comparison of schematic objects (e.g. for matching).
    /// Contains the absolute coordinates that need to be compensated, which are the
    /// differences between the object's Location property (which is relative to the
    /// location of its group, if it belongs to one) and its absolute position.
    /// </summary>
    /// <see cref="SchGroupComparisonContext"/>
    internal class SchObjectComparisonContext : SchComparisonContext
    {
        /// <summary>
        /// The parent supplies the accumulated group offsets that this object's relative Location
        /// is corrected by.
        /// </summary>
        public SchObjectComparisonContext(SchComparisonContext parentContext) : base(parentContext)
        {
        }
    }
}
