using System;
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Context
{
    /// <summary>
    /// Represents the root node of the comparison context tree for a schematic document.
    /// </summary>
    internal class SchDocumentComparisonContext : SchComparisonContext
    {
        /// <summary>
        /// As the root it has no parent, so its absolute offsets equal its own.
        /// </summary>
        public SchDocumentComparisonContext() : base(null)
        {
        }

        /// <summary>
        /// Returns itself, which ends the upward search made from any descendant.
        /// </summary>
        public override SchDocumentComparisonContext DocumentContext => this;
        public TUnit Unit { get; set; }
    }
}
