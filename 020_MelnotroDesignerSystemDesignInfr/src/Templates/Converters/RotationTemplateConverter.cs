/*
 * Translates a template primitive rotation into the document's orthogonal rotation, keeping the
 * same angle as a counterclockwise turn.
 */
using Melnotro.Designer.Templates.Primitives;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items.Board;
using System;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Converters
{
    public class RotationTemplateConverter
    {
        /// <summary>
        /// Coverter values between template rotation value and document rotation value
        /// </summary>
        /// <param name="primitiveRotation"></param>
        /// <returns></returns>
        public static OrthogonalRotation Convert(TemplatePrimitiveRotation primitiveRotation)
        {
            // Only the four right angles are accepted. For example, Rotate90 becomes Ccw90.
            switch (primitiveRotation)
            {
                case TemplatePrimitiveRotation.Rotate0:
                    return OrthogonalRotation.Ccw0;
                case TemplatePrimitiveRotation.Rotate90:
                    return OrthogonalRotation.Ccw90;
                case TemplatePrimitiveRotation.Rotate180:
                    return OrthogonalRotation.Ccw180;
                case TemplatePrimitiveRotation.Rotate270:
                    return OrthogonalRotation.Ccw270;
                default:
                    // Unlike the line style and thickness converters, an unknown value throws here
                    // instead of falling back to a default.
                    throw new ArgumentOutOfRangeException(nameof(primitiveRotation), primitiveRotation, null);
            }
        }
    }
}
