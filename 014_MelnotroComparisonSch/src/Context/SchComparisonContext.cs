/*
 * Builds a tree of comparison contexts in which each node links to its parent and can find the
 * nearest document context above it. Each node also holds a location offset that adds up down the
 * tree.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Context
{
    internal abstract class SchComparisonContext : IComparisonContext
    {
        private readonly SchComparisonContext parentContext;
        private int locationDeltaX;
        private int locationDeltaY;

        public SchComparisonContext(SchComparisonContext parentContext)
        {
            this.parentContext = parentContext;
        }

        public virtual SchDocumentComparisonContext DocumentContext
        {
            get
            {
                // The search starts at the parent, not at this node, and returns null when no
                // ancestor is a document context.
                for (var context = parentContext; context != null; context = context.parentContext)
                    if (context is SchDocumentComparisonContext documentContext)
                        return documentContext;

                return null;
            }
        }

        /// <summary>
        /// A root context has no parent, so the offset it inherits is 0.
        /// </summary>
        private int ParentLocationDeltaX => parentContext?.LocationDeltaX ?? 0;
        private int ParentLocationDeltaY => parentContext?.LocationDeltaY ?? 0;

        /// <summary>
        /// Only the part beyond the parent's offset is stored. For example, with a parent offset of
        /// 10, setting 25 stores 15 and reads back 25, and it reads 27 if the parent's offset later
        /// becomes 12.
        /// </summary>
        public int LocationDeltaX
        {
            get { return ParentLocationDeltaX + locationDeltaX; }
            set { locationDeltaX = value - ParentLocationDeltaX; }
        }
        public int LocationDeltaY
        {
            get { return ParentLocationDeltaY + locationDeltaY; }
            set { locationDeltaY = value - ParentLocationDeltaY; }
        }
    }
}
