/*
 * Maps a rectangle from a sheet template primitive into document coordinates. When a property path
 * is configured, the rectangle is read through that path; otherwise the primitive's own Rect is
 * used. The top-left and bottom-right corners are converted with the sheet template's unit
 * converter, and a new Rect is built from them.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.Helpers;
using Melnotro.Designer.Templates;
using AutoMapper;
using System;
using System.Windows;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Resolvers
{
    public class RectangleResolver : BaseTemplateResolver<SheetTemplatePrimitive, DrawingDocumentItem, Rect>
    {
        #region Members

        /// <summary>
        /// A null or empty path selects primitive.Rect. Any other path must lead to a boxed Rect
        /// value.
        /// </summary>
        private readonly string propertyPath;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="propertyPath"></param>
        public RectangleResolver(string propertyPath)
        {
            this.propertyPath = propertyPath;
        }

        #region Overrides

        /// <summary>
        /// Resolve Rectangle destination
        /// </summary>
        /// <param name="primitive"></param>
        /// <param name="destination"></param>
        /// <param name="destMember"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Rect Resolve(SheetTemplatePrimitive primitive, DrawingDocumentItem destination, Rect destMember, ResolutionContext context)
        {
            Rect rect;
            if (!string.IsNullOrEmpty(propertyPath))
            {
                object value = ObjectHelper.GetPropertyValue(primitive, propertyPath);
                if (value == null)
                    return default(Rect);

                rect = (Rect) value;
            }
            else rect = primitive.Rect;

            Func<double, double> cc = GetCoordinateConverter(context);

            // Only the two corners are converted, so the width and height follow from the
            // converted corners instead of being scaled separately.
            var startPoint = new Point(cc(rect.TopLeft.X), cc(rect.TopLeft.Y));
            var endPoint = new Point(cc(rect.BottomRight.X), cc(rect.BottomRight.Y));

            // Rect(Point, Point) normalises its corners, so the result still has a non-negative
            // size even if the converted corners end up in swapped order.
            return new Rect(startPoint, endPoint);            
        }

        #endregion
    }
}
