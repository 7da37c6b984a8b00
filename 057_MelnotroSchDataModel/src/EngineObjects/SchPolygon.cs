/*
 * A shape whose vertices, line width, line style and fill flags live on a SchDataPolygon, read and
 * written through this wrapper; only the two selected vertex numbers are held on the object
 * itself. Create builds the object and then runs Init, which applies the defaults and clears the
 * selection. Moving, turning and mirroring first update the base object and then rewrite each
 * vertex in place. AddFieldsToHash writes the style fields, the vertex count and each vertex's
 * coordinates, and SetFromParameters reads style keys back from a name-to-value dictionary.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using RT_SchDataModel;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Shape through a list of vertices stored on a SchDataPolygon, with line width and style and
    /// an optional fill. Vertices are numbered from 1, as the painter and the editors count them;
    /// the selected vertex indexes are held on this object only.
    /// </summary>
    public class SchPolygon : SchGraphicalObject, Rt_Schematic.ISch_Polygon, IPolygon
    {
        #region -- Variables

        /// <summary>
        /// Vertex numbers chosen in an editor; 0 is below the first vertex number. They are not
        /// written by AddFieldsToHash. SetState_Default resets them and CopyFieldsTo carries them
        /// to a copy.
        /// </summary>
        private int selectedVertexIndex;
        private int selectedVertexIndex2;

        #endregion

        #region -- Properties

        /// <summary>
        /// Assigned only in the constructor; the getter-only auto-property cannot be changed
        /// afterwards.
        /// </summary>
        private SchDataPolygon DataObject
        {
            get;
        }

        /// <summary>
        /// Calls GetVertices on each access instead of keeping a list, so it always reflects the
        /// data object's current vertices.
        /// </summary>
        private ISchDataVertices Vertices => DataObject.GetVertices();

        #endregion

        #region -- Constructors

        /// <summary>
        /// A null dataObject falls back to the data object the base container already holds.
        /// </summary>
        protected SchPolygon(SchDataPolygon dataObject)
            : base(dataObject)
        {
            // The base receives the same argument. When it is null, the base container's data
            // object is used, and the as-cast leaves null if that object is not a SchDataPolygon.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataPolygon;
        }

        public static SchPolygon Create(SchDataPolygon dataObject)
        {
            var schPolygon = new SchPolygon(dataObject);
            // Init runs after the constructor has finished, so DataObject is already assigned when
            // the overridden Init and SetState_Default use it.
            schPolygon.Init();
            return schPolygon;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            // A data object that is not a SchDataPolygon becomes null here, so the constructor
            // falls back to the base container's data object.
            return Create(dataObject as SchDataPolygon);
        }

        protected override void Init()
        {
            base.Init();
            // Marks the object as new and passes on whether a data object created it.
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.ePolygon;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            // Runs after the base defaults, so resetting to defaults also drops any vertex
            // selection.
            selectedVertexIndex = 0;
            selectedVertexIndex2 = 0;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The single | evaluates every Process call, even after one returns true, and the
            // result is true when any of them does. LineWidth and LineStyle arrive as ints and are
            // cast to their enum types.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "IsSolid", SetState_IsSolid, GetState_IsSolid)
                   | ParameterUtils.Process(parameters, "Transparent", SetState_Transparent, GetState_Transparent)
                   | ParameterUtils.Process(parameters, "LineWidth", (int v) => SetState_LineWidth((TSize)v))
                   | ParameterUtils.Process(parameters, "LineStyle", (int v) => SetState_LineStyle((TLineStyle)v));
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            // Writes enums as ints, then the count, then coordinates in vertex order. For two
            // vertices the keys are LocationCount = 2, X1, Y1, X2, Y2.
            this.AddFieldToHash(parameters, "LineWidth", (int)DataObject.GetLineWidth());
            this.AddFieldToHash(parameters, "LineStyle", (int)DataObject.GetLineStyle());
            this.AddFieldToHash(parameters, "IsSolid", DataObject.GetIsSolid());
            this.AddFieldToHash(parameters, "Transparent", DataObject.GetTransparent());
            this.AddFieldToHash(parameters, "LocationCount", Vertices.Count());
            for (int i = 1; i <= Vertices.Count(); i++)
            {
                this.AddFieldToHash(parameters, "X" + i, Vertices.GetLocation(i).X);
                this.AddFieldToHash(parameters, "Y" + i, Vertices.GetLocation(i).Y);
            }
        }

        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            if (container is SchPolygon polygon)
            {
                polygon.selectedVertexIndex = selectedVertexIndex;
                polygon.selectedVertexIndex2 = selectedVertexIndex2;
            }
        }

        #region -- Vertices

        public int GetState_VerticesCount()
        {
            return Vertices.Count();
        }

        /// <summary>
        /// Setting a smaller count drops the last vertices; a larger one adds vertices at the
        /// origin until they are set.
        /// </summary>
        public void SetState_VerticesCount(int value)
        {
            // Negative values clamp to 0, so -3 empties the list the same way ClearAllVertices
            // does.
            Vertices.SetCount(Math.Max(0, value));
        }

        public void ClearAllVertices()
        {
            SetState_VerticesCount(0);
        }

        /// <summary>
        /// The vertices live in the data object, so a polygon's count is in step already; a wire
        /// also has per-segment state to trim.
        /// </summary>
        public virtual void SynchronizeLocationCountToInner()
        {
        }

        /// <summary>
        /// Inserts a vertex before the given one (number 1 is the first); it starts as a copy of
        /// the vertex it displaces until it is set.
        /// </summary>
        public void InsertVertex(int index)
        {
            // Grows the list by one and shifts vertices from the end down to the given number.
            // Example: with 3 vertices and index 2, vertex 4 takes vertex 3 and vertex 3 takes
            // vertex 2, so vertices 2 and 3 now hold equal values.
            int count = GetState_VerticesCount();
            SetState_VerticesCount(count + 1);
            for (int i = count + 1; i > index; i--)
            {
                SetState_Vertex(i, GetState_Vertex(i - 1));
            }
        }

        /// <summary>
        /// The first vertex is number 1.
        /// </summary>
        public TLocation GetState_Vertex(int index)
        {
            return Vertices.GetLocation(index);
        }

        /// <summary>
        /// Setting a vertex past the last one grows the list.
        /// </summary>
        public void SetState_Vertex(int index, TLocation value)
        {
            Vertices.SetLocation(index, value);
        }

        public int GetState_SelectedVertexIndex()
        {
            return selectedVertexIndex;
        }

        public void SetState_SelectedVertexIndex(int value)
        {
            selectedVertexIndex = value;
        }

        public int GetState_SelectedVertexIndex2()
        {
            return selectedVertexIndex2;
        }

        public void SetState_SelectedVertexIndex2(int value)
        {
            selectedVertexIndex2 = value;
        }

        /// <summary>
        /// Number of the first segment (from vertex n to vertex n + 1) that passes within the
        /// tolerance of the location, or 0 when none does.
        /// </summary>
        public int GetState_HitSegment(TLocation location, int tolerance)
        {
            // Stops one short of the count so that i + 1 stays a valid vertex number. With fewer
            // than two vertices the result is 0, and no segment from the last vertex back to the
            // first is tested.
            for (int i = 1; i < Vertices.Count(); i++)
            {
                if (DistanceToSegment(location, Vertices.GetLocation(i), Vertices.GetLocation(i + 1)) <= tolerance)
                {
                    return i;
                }
            }
            return 0;
        }

        private static double DistanceToSegment(TLocation point, TLocation start, TLocation end)
        {
            // Differences are taken in double, so large int coordinates cannot overflow.
            double dx = (double)end.X - start.X;
            double dy = (double)end.Y - start.Y;
            double lengthSquared = dx * dx + dy * dy;
            // t is where the point projects onto the line, as a fraction of the segment; a
            // zero-length segment uses t = 0, which is the distance to the start point. Example:
            // start (0,0), end (10,0), point (5,3) gives t = 0.5 and distance 3.
            double t = lengthSquared == 0 ? 0 : (((double)point.X - start.X) * dx + ((double)point.Y - start.Y) * dy) / lengthSquared;
            // Clamping keeps the nearest point on the segment itself. With the same segment, point
            // (15,0) gives t = 1.5, clamped to 1, so the distance is 5.
            t = Math.Max(0, Math.Min(1, t));
            double x = start.X + t * dx - point.X;
            double y = start.Y + t * dy - point.Y;
            return Math.Sqrt(x * x + y * y);
        }

        #endregion

        #region -- Getters and setters

        public TSize GetState_LineWidth()
        {
            return DataObject.GetLineWidth();
        }

        public void SetState_LineWidth(TSize value)
        {
            DataObject.SetLineWidth(value);
        }

        public TLineStyle GetState_LineStyle()
        {
            return DataObject.GetLineStyle();
        }

        public void SetState_LineStyle(TLineStyle value)
        {
            DataObject.SetLineStyle(value);
        }

        public bool GetState_IsSolid()
        {
            return DataObject.GetIsSolid();
        }

        public void SetState_IsSolid(bool value)
        {
            DataObject.SetIsSolid(value);
        }

        public bool GetState_Transparent()
        {
            return DataObject.GetTransparent();
        }

        public void SetState_Transparent(bool value)
        {
            DataObject.SetTransparent(value);
        }

        #endregion

        #region -- Geometry

        /// <summary>
        /// The box around all vertices; with no vertices, the base rectangle.
        /// </summary>
        public override Basic.TCoordRect GetState_OwnBoundingRectangle()
        {
            if (Vertices.Count() == 0)
            {
                return base.GetState_OwnBoundingRectangle();
            }
            TLocation first = Vertices.GetLocation(1);
            // Top holds the largest Y and Bottom the smallest, the same order the loop keeps.
            var result = new Basic.TCoordRect { Left = first.X, Right = first.X, Bottom = first.Y, Top = first.Y };
            for (int i = 2; i <= Vertices.Count(); i++)
            {
                TLocation vertex = Vertices.GetLocation(i);
                result.Left = Math.Min(result.Left, vertex.X);
                result.Right = Math.Max(result.Right, vertex.X);
                result.Bottom = Math.Min(result.Bottom, vertex.Y);
                result.Top = Math.Max(result.Top, vertex.Y);
            }
            return result;
        }

        public override void MoveByXY(int x, int y)
        {
            // The base moves the stored location, and then each vertex shifts by the same offset
            // so the shape keeps its form.
            base.MoveByXY(x, y);
            for (int i = 1; i <= Vertices.Count(); i++)
            {
                TLocation vertex = Vertices.GetLocation(i);
                vertex.X += x;
                vertex.Y += y;
                Vertices.SetLocation(i, vertex);
            }
        }

        public override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            base.RotateBy90(centerLocation, rotateBy);
            for (int i = 1; i <= Vertices.Count(); i++)
            {
                // Every vertex turns about the same centre as the base location, so the shape's
                // relative geometry is kept.
                Vertices.SetLocation(i, GeometryUtils.RotateLocation(centerLocation, rotateBy, Vertices.GetLocation(i)));
            }
        }

        public override void Mirror(TLocation axisLocation)
        {
            base.Mirror(axisLocation);
            for (int i = 1; i <= Vertices.Count(); i++)
            {
                TLocation vertex = Vertices.GetLocation(i);
                // Reflects across the vertical line through axisLocation.X and leaves Y unchanged.
                // For example, with an axis at X 10, a vertex at X 4 moves to X 16.
                vertex.X = 2 * axisLocation.X - vertex.X;
                Vertices.SetLocation(i, vertex);
            }
        }

        #endregion
    }
}
