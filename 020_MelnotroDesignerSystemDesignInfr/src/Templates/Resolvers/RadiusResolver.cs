/*
 * Scales an arc primitive's radius into document units.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry;
using Melnotro.Designer.Templates.Primitives;
using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Resolvers
{
    public class RadiusResolver : BaseTemplateResolver<ArcTemplatePrimitive, ArcDocumentItem, double>
    {
        /// <summary>
        /// Scale Arc radius
        /// </summary>
        /// <param name="primitive"></param>
        /// <param name="destination"></param>
        /// <param name="destMember"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override double Resolve(ArcTemplatePrimitive primitive, ArcDocumentItem destination, double destMember, ResolutionContext context)
        {
            // The same unit converter used for point coordinates is applied here, so the radius
            // stays in proportion to the arc's mapped position.
            return GetCoordinateConverter(context).Invoke(primitive.Radius);
        }
    }
}
