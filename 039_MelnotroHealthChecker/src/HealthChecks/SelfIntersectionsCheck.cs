/*
 * Finds the points where a region's outline crosses itself. For each user region, Check makes a
 * fresh context. GetViolationsCount then converts the region shape through the injected converter
 * and runs the self-intersection search. Every point found is stored for the record, and the
 * number of points becomes the violation count. A region is skipped early when its stored
 * intersection count is 0 and its area comparison matches.
 */
using System;
using System.Collections.Generic;

using static Melnotro.HealthChecker.Geometry.GeometryUtilities;
using Melnotro.HealthChecker.HealthChecks.Common;
using Melnotro.HealthChecker.NativeAlgorithms;
using Melnotro.HealthChecker.Records;
using RT_PCB;
using RT_PolyShapeUtils_Interfaces;

namespace Melnotro.HealthChecker.HealthChecks
{
	/// <summary>
	/// Проверка нарушений самопересечений геометрических фигур.
	/// </summary>
	public class SelfIntersectionsCheck : HealthCheckPrimitiveBase
    {
        /// <summary>
        /// Collects the intersection points for one region; a new one is made on each Check call.
        /// </summary>
        private class SelfIntersectionsUniqueContext : IHealthCheckUniqueContext
        {
            private IList<InterfacedCoordPoint> intersections;

            public SelfIntersectionsUniqueContext()
            {
                intersections = new List<InterfacedCoordPoint>();
            }

            public IList<InterfacedCoordPoint> Intersections
            {
                get { return intersections; }
                set { intersections = value; }
            }
        }

        private IRegionShapeToPolyUtilsShapeConverter shapeConverter;

        /// <summary>
        /// The converter is mandatory; a null one makes construction throw.
        /// </summary>
        public SelfIntersectionsCheck(IRegionShapeToPolyUtilsShapeConverter argShapeConverter)
        {
            shapeConverter = argShapeConverter;
            if (shapeConverter == null)
            {
                throw new ArgumentNullException("shapeConverter");
            }
        }

        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_SelfIntersections;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.SelfIntersections";
        }

        public override IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
        {
            if (!IsTypeForCheck(argPrimitive))
            {
                return null;
            }

            var uniqueContext = new SelfIntersectionsUniqueContext();
            var count = GetViolationsCount(argPrimitive, argContext, uniqueContext);
            if (count <= 0)
            {
                return null;
            }
            return new HealthCheckSelfIntersectionsRecord(
                HealthCheckId(),
                count,
                argPrimitive as IPCB_Primitive,
                uniqueContext.Intersections);
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return argPrimitive as IPCB_Region2 != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            var region = argPrimitive as IPCB_Region2;
            //Note: Регионы анализируемой платы
            if (!RegionCheckUtils.IsUserRegion(region))
            {
                return 0;
            }
            //Note: Пропускаем регионы с известным кол-вом самопересечений
            if ((region.GetState_SelfIntersectionsCount() == 0) && IsContourAreaSameAsSolidArea(region))
            {
                // Reached only when both conditions hold, a stored count of 0 and matching areas;
                // a nonzero stored count, or a gap in area, always leads to the full search.
                return 0;
            }
            var regionShape = (region as IPCB_RegionShape);
            //Note: Пропускаем пустые регионы
            if (regionShape.GetState_ShapeSegmentCount() == 0)
            {
                return 0;
            }

            //Находим самопересечения формы(контура) региона
            var polyUtilsShape = shapeConverter.ConvertRegionShapeToPolyUtilsShape(regionShape);
            // A shape that cannot be converted counts 0.
            if (polyUtilsShape == null)
            {
                return 0;
            }

            IIntersectedEdgesIndexPairList intersectionsList;
            IPoint2DList intersectionsPointList;
            //Note: Передаём "raw"-интерфейс, чтобы избежать вызова sfSetAsByReference в обёртке
            if (!(polyUtilsShape as IShapeUtils).FindAllSelfIntersections(out intersectionsList, out intersectionsPointList))
            {
                // If the search reports failure, the region counts 0 and no points are stored.
                return 0;
            }

            //Возвращем количество обнаруженных пересечений
            var intersectionsCount = intersectionsPointList.GetCount();
            // Check always supplies this context type, so the cast succeeds on that path.
            var castedContext = argUniqueContext as SelfIntersectionsUniqueContext;
            for (int i = 0; i < intersectionsCount; ++i)
            {
                castedContext.Intersections.Add(new InterfacedCoordPoint(intersectionsPointList.GetPoint(i)));
            }
            // The violation count is the number of intersection points, not the number of
            // intersecting edge pairs held in intersectionsList.
            return intersectionsCount;
        }

        private static bool IsContourAreaSameAsSolidArea(IPCB_Region2 region)
        {
            // Contour area and triangulated area are treated as equal when they differ by at most
            // 1: 1000 and 1001 match, while 1000 and 1002 do not.
            return Math.Abs(region.GetState_Area() - region.GetTrisArea()) <= 1L;
        }
    }
}
