/*
 * Exposes multiline text content, height, location, rotation and width.
 */
using RT_ExpImpDxf;
using Melnotro.Dxf.Tools;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.EntityWrappers
{
    public class MTextWrapper : BaseEntityWrapper, IAcadMText
    {
        MText original;

        public MTextWrapper(MText original) : base(original) => this.original = original;

        /// <summary>
        /// Converted by ConstToEnumConverter to a code from 1 (top left) to 9 (bottom right).
        /// </summary>
        public uint GetAttachmentPoint() => ConstToEnumConverter.AttachmentPointToTeigha(original.Attachment);
        public double GetHeight() => original.TextHeight;
        public double GetInsertionPointX() => original.Location.X;
        public double GetInsertionPointY() => original.Location.Y;
        public double GetRotation() => original.Rotation;
        public string GetText() => original.Contents;
        /// <summary>
        /// ActualWidth is the width the laid-out text occupies, not the set column width.
        /// </summary>
        public double GetWidth() => original.ActualWidth;
    }
}
