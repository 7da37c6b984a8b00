/*
 * Exposes a trace's corners by index, reporting a triangle when two corners coincide.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class TraceWrapper : BaseEntityWrapper, IAcadTrace
    {
        readonly Trace original;

        public TraceWrapper(Trace original) : base(original) => this.original = original;

        public int GetCoordCount()
        {
            // When the third and fourth corners (indices 2 and 3) are equal, only 3 points are
            // reported; otherwise 4.
            if (original.GetPointAt(2) == original.GetPointAt(3))
                return 3;

            return 4;
        }

        public double GetCoordX(short argIndex) => original.GetPointAt(argIndex).X;
        public double GetCoordY(short argIndex) => original.GetPointAt(argIndex).Y;
    }
}
