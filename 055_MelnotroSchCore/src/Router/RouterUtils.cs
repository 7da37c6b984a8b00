/*
 * Router helpers: the orientation from one point toward another, and a cached flag that says
 * whether the new router is enabled.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using RT_ProductFeatureInterfaces;
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.Core.Router
{
    public static class RouterUtils
    {
        /// <summary>
        /// Vertical points give eTop when the source Y is greater than or equal to the destination
        /// Y, and eBottom otherwise. Any other pair is judged on X alone, for example (10,0) to
        /// (0,5) gives eLeft.
        /// </summary>
        public static Orientations GetOrientation(Point pointSrc, Point pointDst)
        {
            return pointSrc.X == pointDst.X
                ? pointSrc.Y >= pointDst.Y ? Orientations.eTop : Orientations.eBottom
                : pointSrc.X >= pointDst.X
                    ? Orientations.eLeft
                    : Orientations.eRight;
        }

        public static void PrintSolution(List<Point> points, Solutions solutions)
        {
        }

        public static void PrintObstacles(Dictionary<Point, int> obstacles)
        {
        }

        /// <summary>
        /// Resolved at most once per process; when Resolve returns null the flag is false.
        /// </summary>
        private static readonly Lazy<bool> newRouterEnabled = 
            new Lazy<bool>(() => IoCProvider.Resolve<ISchematicFeatures>()?.UseNewRouter() ?? false);
        public static bool NewRouterEnabled()
        {
            return newRouterEnabled.Value;
        }
    }
}
