using Melnotro.Edp.Interfaces;
using Melnotro.Dxf.EntityWrappers;
using RT_ExpImpDxf;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Melnotro.Dxf
{
    namespace EntityWrappers
    {

        /// <summary>
        /// spline wrapper
        /// </summary>
        public class SplineWrapper : BaseEntityWrapper, IAcadSpline
        {

            /// <summary>
            /// original spline object
            /// </summary>
            private Spline original;

            /// <summary>
            /// cached knot array
            /// </summary>
            private DoubleCollection knots;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="original">the original spline object</param>
            public SplineWrapper(Spline original) : base(original)
            {
                // The wrapped spline is kept alongside the base reference so the Spline members
                // can be reached without a cast on every call.
                this.original = original;

                // cache the knots
                knots = original.NurbsData.GetKnots();
            }

            /// <summary>
            /// returns the x coordinate of a control point
            /// </summary>
            /// <param name="argIndex">point index</param>
            /// <returns>x coordinate</returns>
            public double GetControlPointX(int argIndex) { return original.GetControlPointAt(argIndex).X; }

            /// <summary>
            /// returns the y coordinate of a control point
            /// </summary>
            /// <param name="argIndex">point index</param>
            /// <returns>y coordinate</returns>
            public double GetControlPointY(int argIndex) { return original.GetControlPointAt(argIndex).Y; }

            /// <summary>
            /// returns whether this is a rational spline
            /// </summary>
            public bool GetIsRational() { return original.IsRational; }

            /// <summary>
            /// returns the value of the knot at the specified index
            /// </summary>
            /// <param name="argIndex">index of the knot</param>
            /// <returns>value of the knot</returns>
            public double GetKnot(int argIndex) { return knots[argIndex]; }

            /// <summary>
            /// returns the number of knots
            /// </summary>
            /// <returns>the count of knots</returns>
            public int GetKnotsCount() { return knots.Count; }

            /// <summary>
            /// returns the number of control points
            /// </summary>
            /// <returns>the count of control points</returns>
            public int GetNumberOfControlPoints() { return original.NumControlPoints; }

            /// <summary>
            /// returns the weight of the control point at the specified index
            /// </summary>
            /// <param name="argIndex">index of the control point</param>
            /// <returns>value of the weight</returns>
            public double GetWeight(int argIndex) { return original.WeightAt(argIndex); }
        }

        /// <summary>
        /// point wrapper
        /// </summary>
        public class PointWrapper : BaseEntityWrapper, IAcadPoint
        {

            /// <summary>
            /// original point object
            /// </summary>
            private DBPoint original;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="original">the original point object</param>
            public PointWrapper(DBPoint original) : base(original)
            {
                // Only X and Y of the position are exposed by this wrapper; any Z value of the
                // point is never read.
                this.original = original;
            }

            /// <summary>
            /// returns the X position
            /// </summary>
            public double GetX() { return original.Position.X; }

            /// <summary>
            /// returns the Y position
            /// </summary>
            public double GetY() { return original.Position.Y; }

        }

        /// <summary>
        /// curve wrapper
        /// </summary>
        public class CurveWrapper : BaseEntityWrapper
        {

            /// <summary>
            /// original curve object
            /// </summary>
            private readonly Curve original;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="original">the original curve object</param>
            public CurveWrapper(Curve original) : base(original)
            {
                // The field is readonly, so the wrapped curve cannot be swapped after
                // construction; the setters below change the drawing entity itself rather than a
                // copy held by this wrapper.
                this.original = original;
            }


            /// <summary>
            /// returns the X ending point
            /// </summary>
            public double GetEndPointX() { return original.EndPoint.X; }

            /// <summary>
            /// returns the Y ending point
            /// </summary>
            public double GetEndPointY() { return original.EndPoint.Y; }

            /// <summary>
            /// returns the X starting point
            /// </summary>
            public double GetStartPointX() { return original.StartPoint.X; }

            /// <summary>
            /// returns the Y starting point
            /// </summary>
            public double GetStartPointY() { return original.StartPoint.Y; }

            /// <summary>
            /// sets the end point
            /// </summary>
            public void SetEndPoint(double argx, double argy)
            {
                // Only X and Y are taken from the caller, so Z is always set to zero; an end point
                // that had a nonzero Z is flattened onto the XY plane.
                original.EndPoint = new Point3d(argx, argy, 0.0);
            }

            /// <summary>
            /// sets the start point
            /// </summary>
            public void SetStartPoint(double argx, double argy)
            {
                // As with the end point, Z is always written as zero, so a curve lying off the XY
                // plane loses its elevation at this end.
                original.StartPoint = new Point3d(argx, argy, 0.0);
            }
        }

        /// <summary>
        /// circle wrapper
        /// </summary>
        public class CircleWrapper : BaseEntityWrapper, IAcadCircle
        {

            /// <summary>
            /// original circle object
            /// </summary>
            private Circle original;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="original">the original circle object</param>
            public CircleWrapper(Circle original) : base(original)
            {
                // Center and radius are read from the circle on every call, so changes made to the
                // circle after wrapping are visible.
                this.original = original;
            }

            /// <summary>
            /// returns the X position of the center
            /// </summary>
            public double GetCenterX() { return original.Center.X; }

            /// <summary>
            /// returns the Y position of the center
            /// </summary>
            public double GetCenterY() { return original.Center.Y; }

            /// <summary>
            /// returns the radius of the circle
            /// </summary>
            public double GetRadius() { return original.Radius; }
        }

        /// <summary>
        /// line wrapper
        /// </summary>
        public class LineWrapper : CurveWrapper, IAcadLine
        {

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="original">the original line object</param>
            public LineWrapper(Line original) : base(original)
            {
                
            }
        }
    }

    namespace Tools
    {
        /// <summary>
        /// format of output file
        /// </summary>
        public enum SaveFormat
        {
            /// <summary>
            /// The order of these members fixes their underlying values, Dwg being zero and so the
            /// default of an unset SaveFormat; reordering changes that default and any stored
            /// numeric value.
            /// </summary>
            Dwg,
            Dxf
        }
    }
}
