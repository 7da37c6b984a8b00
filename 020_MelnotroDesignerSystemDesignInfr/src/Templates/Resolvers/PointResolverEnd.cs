/*
 * Maps a line primitive's end point into document coordinates. Both axes go through the converter
 * chosen from the sheet template's measurement system: millimetres by default, or mils when the
 * system is Imperial.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
using Melnotro.Designer.Templates.Primitives;
using AutoMapper;
using System;
using System.Windows;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Resolvers
{
    public class PointResolverEnd : BaseTemplateResolver<LineTemplatePrimitive, DrawingDocumentItem, Point>
    {
        #region Overrides

        /// <summary>
        /// Resolve Point End destination
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        /// <param name="destMember"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Point Resolve(LineTemplatePrimitive source, DrawingDocumentItem destination, Point destMember, ResolutionContext context)
        {
            var point = source.EndPoint;
            // The converter is looked up per call, so each mapping uses the measurement system of
            // the sheet template supplied in that mapping's context.
            Func<double, double> cc = GetCoordinateConverter(context);
            return new Point(cc(point.X), cc(point.Y));                
        }

        #endregion
    }
}
