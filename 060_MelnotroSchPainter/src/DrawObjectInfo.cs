using System.Drawing;
using SCHInterfaces;
using Rt_Schematic;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// The object being drawn with the states its drawer reads from it.
    /// </summary>
    public class DrawObjectInfo
    {
        private DrawObjectInfo(IGraphicalObject drawObj)
        {
            DrawObj = drawObj;
        }

        public IGraphicalObject DrawObj { get; }

        public TObjectId ObjectId => DrawObj.GetState_ObjectId();

        public bool Selected => DrawObj.GetState_Selection();

        public bool EnableDraw
        {
            get => DrawObj.GetState_EnableDraw();
            set => DrawObj.SetState_EnableDraw(value);
        }

        public bool Disabled => DrawObj.GetState_Disabled();

        public bool Dimmed => DrawObj.GetState_Dimmed();

        public bool CompilationMasked => DrawObj.GetState_CompilationMasked();

        private Transparency transparent;

        /// <summary>
        /// Looked up once: rectangles and polygons carry the state, other kinds can't be
        /// transparent.
        /// </summary>
        public Transparency Transparent
        {
            get
            {
                if (transparent == Transparency.Unknown)
                {
                    bool? state = (DrawObj as IRectangle)?.GetState_Transparent() ?? (DrawObj as IPolygon)?.GetState_Transparent();
                    transparent = state == null ? Transparency.NotPossible : state.Value ? Transparency.Set : Transparency.NotSet;
                }
                return transparent;
            }
        }

        public Basic.TCoordRect OwnBoundingRectangle => DrawObj.GetState_OwnBoundingRectangle();

        public Rectangle NonAccessibleChildrenBounds => ToRectangle(DrawObj.GetState_BoundingRectangle((int)TBoundingRectangleType.brNonAccessibleChildren));

        /// <summary>
        /// Null for a null object, so callers can pass on what an iteration gives.
        /// </summary>
        public static DrawObjectInfo GetObjectInfo(ISchPainterContext context, IGraphicalObject drawObj)
        {
            return drawObj == null ? null : new DrawObjectInfo(drawObj);
        }

        /// <summary>
        /// The owner document decides; without one every object is editable.
        /// </summary>
        public bool IsEditableInCurrentView(ISchPainterContext context, ISchDocument ownerDoc = null)
        {
            var document = ownerDoc ?? context.DrawProperties?.OwnerDocument;
            return document == null || document.IsEditableInCurrentView(DrawObj);
        }

        /// <summary>
        /// An object's group is named by its unique id; the variants get child groups of it.
        /// </summary>
        public string GetUniqueIdentifier(ISchPainterContext context)
        {
            return DrawObj.GetState_UniqueId();
        }

        public string GetTransparentBackId(ISchPainterContext context)
        {
            return GetUniqueIdentifier(context) + "_" + SchematicConstants.TransparentBackGroup;
        }

        private static Rectangle ToRectangle(Basic.TCoordRect rect)
        {
            return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }
    }
}
