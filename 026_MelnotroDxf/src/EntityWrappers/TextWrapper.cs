/*
 * Exposes single-line text content, height, position and rotation, read from the wrapped text on
 * every call.
 */
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class TextWrapper : BaseEntityWrapper, IAcadText
    {
        DBText original;

        public TextWrapper(DBText original) : base(original) => this.original = original;


        public double GetHeight() => original.Height;
        /// <summary>
        /// Position is the text's base insertion point, which can differ from its alignment point
        /// when the justification is not the default.
        /// </summary>
        public double GetInsertionPointX() => original.Position.X;
        public double GetInsertionPointY() => original.Position.Y;
        public double GetRotation() => original.Rotation;
        public string GetText() => original.TextString;
    }
}
