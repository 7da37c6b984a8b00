using Melnotro.Designer.SystemDesign.GraphicalObjects.Helpers;
using Melnotro.Designer.Templates;
using AutoMapper;
using System;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Resolvers
{
    /// <summary>
    /// Base for template value resolvers; it converts template lengths into points according to the
    /// sheet's measurement system.
    /// </summary>
    public abstract class BaseTemplateResolver<TSource, TDestination, TDestMember> : IValueResolver<TSource, TDestination, TDestMember>
    {
        public abstract TDestMember Resolve(TSource source, TDestination destination, TDestMember destMember, ResolutionContext context);

        #region Coordinate conversion

        /// <summary>
        /// Get coordinate converter for specified unit
        /// </summary>
        /// <param name="measurementSystem"></param>
        /// <returns></returns>
        protected Func<double, double> GetCoordinateConverter(TemplateMeasurementSystem measurementSystem)
        {
            // Metric, millimetres, is the default; every system other than imperial is treated as
            // metric.
            Func<double, double> converter = v => MeasurementUnitsHelper.MmsToPoints(v);
            if (measurementSystem == TemplateMeasurementSystem.Imperial)
                converter = v => MeasurementUnitsHelper.MilsToPoints(v);
            return converter;
        }

        /// <summary>
        /// Get Template measurement system
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private TemplateMeasurementSystem GetMeasurementSystem(ResolutionContext context)
        {
            // A missing template or missing properties fall back to metric rather than failing.
            return GetSheetTemplate(context)?.Properties?.MeasurementSystem ?? TemplateMeasurementSystem.Metric;
        }

        /// <summary>
        /// Extract sheet template from ResolutionContext
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        protected SheetTemplate GetSheetTemplate(ResolutionContext context)
        {
            // The caller must pass the template under the key "SheetTemplate" in the mapping
            // options; if the key is missing the lookup throws, and a wrong type fails the cast.
            return ((SheetTemplate) context.Options.Items["SheetTemplate"]);
        }

        /// <summary>
        /// Overload for sheet template in resolution context in general case
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        protected Func<double, double> GetCoordinateConverter(ResolutionContext context)
        {
            var ms = GetMeasurementSystem(context);
            return GetCoordinateConverter(ms);
        }

        #endregion
    }
}
