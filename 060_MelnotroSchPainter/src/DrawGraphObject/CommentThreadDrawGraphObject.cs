/*
 * Draws comment threads and review freehand markup onto a schematic painter context. Draw picks a
 * path by object type. A thread gets a drawing group keyed by its unique identifier, and its
 * children are rendered into a context cloned onto that group. A review has each polyline in its
 * line list drawn as a chain of coloured segments. DrawGuideLines and DrawSelection add a
 * highlight overlay made of bounds, a reference line from marker to corner, a filled reference
 * point and, in two display modes, a text marker. The overlay appears only while
 * GetShowCommentThreads is true, and selection also needs the thread's EnableDraw state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using dxp_sch;
using RT_SafeInterfaceList;
using Rt_Comments.Interfaces;
using rt_basic;
using RtInterfaces;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class CommentThreadDrawGraphObject : DrawGraphObjectBase
    {
        private Color GetSelectedColor()
        {
            return Color.CornflowerBlue;
        }

        /// <summary>
        /// Keeps the blue of GetSelectedColor but applies the SemiTransparentAlpha constant, so
        /// both highlight pens let the commented geometry show through.
        /// </summary>
        private Color GetSelectedTransparentColor()
        {
            return Color.FromArgb(SchematicConstants.SemiTransparentAlpha, GetSelectedColor());
        }

        /// <summary>
        /// Active markers are filled with the selection blue and inactive ones with white;
        /// GetTextBrush receives the same active flag, so the text is white on blue or black on
        /// white.
        /// </summary>
        private Color GetMarkerColor(bool isSelected)
        {
            if (!isSelected)
            {
                return Color.White;
            }

            return GetSelectedColor();
        }

        /// <summary>
        /// The width comes in as an int and, in DrawBounds, is derived from the commented
        /// polyline's own line width.
        /// </summary>
        private PenInfo GetHighlightPen(ISchPainterContext context, int width)
        {
            return GetPenInfo(context, GetSelectedTransparentColor(), width);
        }

        private PenInfo GetFixedHighlightPen(ISchPainterContext context, float width)
        {
            return GetPenInfo(context, GetSelectedTransparentColor(), 0, DashStyleInfo.LineStyleSolid, width);
        }

        private BrushInfo GetSelectedBrush(ISchPainterContext context)
        {
            var color = GetSelectedColor();
            return GetBrushInfo(context, color);
        }

        /// <summary>
        /// Closed threads pass enhancedTransparency, which applies SemiTransparentAlpha to the text
        /// colour so their marker text fades while the fill stays opaque.
        /// </summary>
        private BrushInfo GetTextBrush(ISchPainterContext context, bool isSelected, bool enhancedTransparency)
        {
            var color = isSelected ? Color.White : Color.Black;
            if (enhancedTransparency)
            {
                color = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, color);
            }

            return GetBrushInfo(context, color);
        }

        /// <summary>
        /// The marker is drawn after the thread geometry so it sits on top of it. It appears only
        /// in the partially activated and fully deactivated modes, so a fully activated thread
        /// shows no marker.
        /// </summary>
        public override void DrawGuideLines(DrawObjectInfo objectInfo, ISchPainterContext context)
        {
            if (!GetShowCommentThreads())
            {
                return;
            }

            if (!(objectInfo.DrawObj is ICommentThread thread))
            {
                return;
            }

            DrawThread(objectInfo, context);
            var displayMode = thread.GetDisplayMode();
            if (displayMode == TCommentThreadDisplayMode.eCOMMENT_THREAD_DISPLAY_MODE_PARTIALLY_ACTIVATED ||
                displayMode == TCommentThreadDisplayMode.eCOMMENT_THREAD_DISPLAY_MODE_FULLY_DEACTIVATED)
            {
                DrawThreadMarker(objectInfo, context);
            }
        }

        /// <summary>
        /// Chooses the overlay pieces by display mode; modes other than the three listed draw
        /// nothing. In partially activated mode everything depends on the thread being active. In
        /// fully deactivated mode all three pieces are requested, although DrawReferenceLine itself
        /// still skips coinciding points.
        /// </summary>
        private void DrawThread(DrawObjectInfo objectInfo, ISchPainterContext context)
        {
            var thread = (ICommentThread) objectInfo.DrawObj;
            var kind = thread.GetKind();
            var markerLocation = thread.GetState_Location();
            var cornerLocation = thread.GetCorner();
            var isActive = thread.GetIsActive();
            switch (thread.GetDisplayMode())
            {
                case TCommentThreadDisplayMode.eCOMMENT_THREAD_DISPLAY_MODE_PARTIALLY_ACTIVATED:
                    if (isActive)
                    {
                        DrawBounds(context, thread);
                        DrawReferenceLine(context, thread);
                    }

                    // The point is drawn only when it adds information, meaning an active thread
                    // whose corner lies away from the marker.
                    if (isActive && !markerLocation.LocationsEqual(cornerLocation))
                    {
                        DrawReferencePoint(context, cornerLocation);
                    }

                    break;
                case TCommentThreadDisplayMode.eCOMMENT_THREAD_DISPLAY_MODE_FULLY_ACTIVATED:
                    DrawBounds(context, thread);
                    var shouldDrawReferenceLine = !cornerLocation.Equals(markerLocation);
                    if (shouldDrawReferenceLine)
                    {
                        DrawReferenceLine(context, thread);
                    }

                    // Because && binds tighter than ||, the polyline case needs both the polyline
                    // kind and an IBasicPolyline commented object. Single-object threads get a
                    // reference point even when the corner equals the marker.
                    if (shouldDrawReferenceLine || kind == TCommentThreadKind.eCOMMENT_THREAD_KIND_SINGLE_OBJECT ||
                        kind == TCommentThreadKind.eCOMMENT_THREAD_KIND_POLYLINE &&
                        thread.GetCommentedObject() is IBasicPolyline)
                    {
                        DrawReferencePoint(context, cornerLocation);
                    }

                    break;
                case TCommentThreadDisplayMode.eCOMMENT_THREAD_DISPLAY_MODE_FULLY_DEACTIVATED:
                    DrawBounds(context, thread);
                    DrawReferenceLine(context, thread);
                    DrawReferencePoint(context, cornerLocation);
                    break;
            }
        }

        /// <summary>
        /// Fixed-size dot of radius 6 (diameter 12) in the selection blue, passed with no outline
        /// pen.
        /// </summary>
        private void DrawReferencePoint(ISchPainterContext context, TLocation location)
        {
            DrawFixedColoredCircle(context, location.X, location.Y, 6, null, GetSelectedBrush(context));
        }

        /// <summary>
        /// Single-object threads have no bounds. A polyline thread whose commented object is an
        /// IBasicPolyline traces the polyline itself, and every other case, including a polyline
        /// kind with another object type, outlines the thread area with a fixed 8-wide pen.
        /// </summary>
        private void DrawBounds(ISchPainterContext context, ICommentThread thread)
        {
            var kind = thread.GetKind();
            switch (kind)
            {
                case TCommentThreadKind.eCOMMENT_THREAD_KIND_SINGLE_OBJECT:
                    return;
                case TCommentThreadKind.eCOMMENT_THREAD_KIND_POLYLINE:
                    if (thread.GetCommentedObject() is IBasicPolyline polyline)
                    {
                        // The highlight is 200000 wider than the polyline's table width, so it
                        // shows on both sides of the line.
                        var pen = GetHighlightPen(context, SchematicConstants.LineWidth[polyline.GetState_LineWidth()] + 200000);
                        var count = polyline.GetState_VerticesCount();
                        // Vertices are 1-based, so i runs from 1 to count-1 and pairs i with i+1.
                        // For example, with 3 vertices the segments are 1-2 and 2-3, and fewer
                        // than 2 vertices draw nothing.
                        for (var i = 1; i < count; i++)
                        {
                            var vertex1 = polyline.GetState_Vertex(i);
                            var vertex2 = polyline.GetState_Vertex(i + 1);
                            DrawLine(context, pen, vertex1.X, vertex1.Y, vertex2.X, vertex2.Y);
                        }

                        return;
                    }

                    break;
            }

            var rectangle = thread.GetArea().ToRectangle();
            DrawRectangle(context, GetFixedHighlightPen(context, 8), rectangle);
        }

        /// <summary>
        /// Width and height are both twice the radius. The fill comes first so the outline lands on
        /// top of it.
        /// </summary>
        private void DrawFixedColoredCircle(ISchPainterContext context, double x, double y, double radius, PenInfo pen, BrushInfo brush)
        {
            context.DrawGroup.FillFixedEllipse(brush, x, y, radius * 2, radius * 2);
            context.DrawGroup.DrawFixedEllipse(pen, x, y, radius * 2, radius * 2);
        }

        /// <summary>
        /// Returns without drawing when marker and corner coincide, which lets callers request the
        /// line unconditionally.
        /// </summary>
        private void DrawReferenceLine(ISchPainterContext context, ICommentThread thread)
        {
            var markerLocation = thread.GetState_Location();
            var cornerLocation = thread.GetCorner();
            if (!markerLocation.LocationsEqual(cornerLocation))
            {
                DrawLine(context, GetFixedHighlightPen(context, 4), markerLocation.X, markerLocation.Y, cornerLocation.X, cornerLocation.Y);
            }
        }

        /// <summary>
        /// Stops unless the object is a thread with its EnableDraw state set. Handles are drawn
        /// only when the context has an owner document.
        /// </summary>
        public override void DrawSelection(DrawObjectInfo graphicalObject, ISchPainterContext context, bool allowHandles, bool allowGuideLines)
        {
            if (!(graphicalObject.DrawObj is ICommentThread thread))
            {
                return;
            }

            if (!thread.GetState_EnableDraw())
            {
                return;
            }

            if (allowGuideLines)
            {
                DrawGuideLines(graphicalObject, context);
            }

            if (allowHandles && context.DrawProperties.OwnerDocument != null)
            {
                DrawGraphicalHandles(graphicalObject, context);
            }
        }

        /// <summary>
        /// Builds or reuses the thread's group, redraws the children into it and then, only when
        /// guide lines are disallowed, draws the overlay on the parent context rather than in the
        /// group. allowHandles and allowGuideLines are passed through to each child.
        /// </summary>
        private void DrawThread(DrawObjectInfo objectInfo, ISchPainterContext context, bool allowHandles, bool allowGuideLines)
        {
            var thread = (ICommentThread) objectInfo.DrawObj;
            var parentUniqueId = objectInfo.GetUniqueIdentifier(context);
            var displayMode = thread.GetDisplayMode();
            // In fully deactivated mode every child is drawn; otherwise only children whose
            // GetIsVisible is true. ToArray runs the lazy GetThreadChildren enumeration once here.
            var children = GetThreadChildren(thread)
                .Where(child => displayMode == TCommentThreadDisplayMode.eCOMMENT_THREAD_DISPLAY_MODE_FULLY_DEACTIVATED || child.GetIsVisible())
                .Select(child => DrawObjectInfo.GetObjectInfo(context, child))
                .ToArray();

            // A false result means an existing non-empty group was found, so the thread is redrawn
            // only if one of its children has no group under "DocumentItemsGroup"; the first such
            // child triggers a redraw.
            var isNewContext = context.Graphics.CreateOrFindEmptyGroup(context.DrawGroup, parentUniqueId, out var group);
            if (!isNewContext)
            {
                foreach (var child in children)
                {
                    var uniqueId = child.GetUniqueIdentifier(context);
                    if (!context.Graphics.HasGroup("DocumentItemsGroup", uniqueId, true))
                    {
                        group = context.Graphics.CreateOrFindGroup(context.DrawGroup, parentUniqueId);
                        isNewContext = true;
                        break;
                    }
                }
            }

            // The group exists and every child is already present, so nothing is drawn again.
            if (!isNewContext)
            {
                return;
            }

            var childContext = context.CloneWithNewGroup(group);
            foreach (var child in children)
            {
                // Children draw through the cloned context, so their output lands in the thread's
                // group rather than the parent group.
                Export_ToScreen_Show(childContext, child, allowHandles, allowGuideLines, false, false, null);
            }

            if (!allowGuideLines)
            {
                DrawThread(objectInfo, context);
            }
        }

        /// <summary>
        /// Copies the 1-based polyline vertices into a 0-based array, so points[0] holds vertex 1.
        /// </summary>
        private Point[] GetVertexPoints(IBasicPolyline poly)
        {
            var points = new Point[poly.GetState_VerticesCount()];
            for (int i = 0; i < points.Length; i++)
            {
                var vertex = poly.GetState_Vertex(i + 1);
                points[i].X = vertex.X;
                points[i].Y = vertex.Y;
            }

            return points;
        }

        private void DrawFreehandLine(IBasicPolyline polyline, ISchPainterContext context)
        {
            var color = ColorManager.FromDelphiColor(polyline.GetState_Color());
            // The table width is divided by 100000 with integer division and then tripled. For
            // example, 250000 gives 2 and then 6.
            var id = SchematicConstants.LineWidth[polyline.GetState_LineWidth()] / 100000 * 3;
            var lineStyle = SchematicConstants.LineStyle[polyline.GetState_LineStyle()];
            var brush = GetPenInfo(context, color, 0, lineStyle, id);
            var points = GetVertexPoints(polyline);
            // Draws Length-1 segments, so a polyline with 0 or 1 vertices draws nothing.
            for (int i = 0; i < points.Length - 1; i++)
            {
                DrawLine(context, brush, points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y);
            }
        }

        /// <summary>
        /// Review lines are drawn only when CreateOrFindEmptyGroup reports a new or empty group; an
        /// existing filled group is left untouched. Each list element is cast to IBasicPolyline, so
        /// an element of another type throws InvalidCastException.
        /// </summary>
        private void DrawReview(DrawObjectInfo objectInfo, ISchPainterContext context, bool allowHandles, bool allowGuideLines)
        {
            var review = (IReviewGraphicalObject) objectInfo.DrawObj;
            var parentUniqueId = objectInfo.GetUniqueIdentifier(context);
            if (!context.Graphics.CreateOrFindEmptyGroup(context.DrawGroup, parentUniqueId, out var group))
            {
                return;
            }

            var childContext = context.CloneWithNewGroup(group);
            var lines = review.GetLines();
            for (int i = 0, l = lines.GetCount_ISafeInterfaceList(); i < l; i++)
            {
                var obj = lines.Get_ISafeInterfaceList(i);
                DrawFreehandLine((IBasicPolyline) obj, childContext);
            }
        }

        /// <summary>
        /// Objects that are neither threads nor review objects draw nothing here.
        /// </summary>
        public override void Draw(DrawObjectInfo grafObject, ISchPainterContext context, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw)
        {
            if (grafObject.DrawObj is ICommentThread)
            {
                DrawThread(grafObject, context, allowHandles, allowGuideLines);
            }
            else if (grafObject.DrawObj is IReviewGraphicalObject)
            {
                DrawReview(grafObject, context, allowHandles, allowGuideLines);
            }
        }

        /// <summary>
        /// Builds one geometry item for the marker at the thread location, with a black outline, a
        /// fill chosen by the active flag, the system horizontal font and the current world
        /// transform.
        /// </summary>
        private void DrawThreadMarker(DrawObjectInfo drawObject, ISchPainterContext context)
        {
            var thread = (ICommentThread) drawObject.DrawObj;
            var pen = GetPenInfo(context, Color.Black, 0);
            var fillColor = GetMarkerColor(thread.GetIsActive());
            var fillBrush = GetBrushInfo(context, fillColor);
            var location = thread.GetState_Location();
            var text = thread.GetState_Text();
            // A thread with null or empty text is still labelled, with "C".
            if (string.IsNullOrEmpty(text))
            {
                text = "C";
            }

            var transparency = thread.GetIsActive();
            var enhancedTransparency = thread.GetStatus() == TCommentThreadStatus.eCOMMENT_THREAD_STATUS_CLOSED;
            var fontInfo = GetFontInfo(context, context.Settings.HorizontalSysFontId);
            var textBrush = GetTextBrush(context, transparency, enhancedTransparency);
            var item = new CommentThreadGeometryItem(location.X, location.Y, pen, fillBrush, text, fontInfo, textBrush, context.DrawGroup.WorldTransform);
            context.DrawGroup.DrawGeometryItem(item);
        }


        /// <summary>
        /// Lazily casts each child-list element to ICommentThreadChild. A wrong element type throws
        /// only when enumeration reaches it.
        /// </summary>
        private IEnumerable<ICommentThreadChild>  GetThreadChildren(ICommentThread thread)
        {
            var childList = thread.GetChildList();
            for (int i = 0, count = childList.GetCount_ISafeInterfaceList(); i < count; i++)
            {
                yield return (ICommentThreadChild) childList.Get_ISafeInterfaceList(i);
            }
        }
    }
}
