/*
 * Paints, handles and hit-tests straight-edged schematic polygons on top of the shared polygon
 * drawing base. GetHandles computes one set of handle positions that both DrawGraphicalHandles and
 * HitTest use, so the handles drawn on screen and the areas that respond to clicks stay in step.
 * DrawNormal fills and outlines the vertex list. For an unplaced object under an "InvertedObjects"
 * group, it instead draws an open body polyline plus a thin closing cap. HitTest checks handles
 * only while the object is selected, then falls back to the base test.
 */
#region

using System;
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

#endregion

namespace Melnotro.Sch.Painter.DrawGraphObject
{
  public class StraightPolygonDrawGraphObject : PolygonDrawGraphObject
  {
    #region HELPERS

    /// <summary>
    /// Only the vertex count is checked, so any four-vertex shape, even a non-rectangle, gets the
    /// four corner handles.
    /// </summary>
    private bool IsSimple(IStraightPolygon poly)
    {
      return poly.GetState_VerticesCount() == 4;
    }

    protected virtual Handles GetHandles(DrawObjectInfo drawObject, IStraightPolygon poly)
    {
      Handles handles = new Handles();
      if (IsSimple(poly))
      {
        // Corner handles sit on the object's bounds rectangle, not on the actual vertices.
        Rectangle rectangle = drawObject.NonAccessibleChildrenBounds;
        handles.LocationRightTop = new Point(rectangle.Right, rectangle.Top);
        handles.LocationLeftBottom = new Point(rectangle.Left, rectangle.Bottom);
        handles.LocationLeftTop = new Point(rectangle.Left, rectangle.Top);
        handles.LocationRightBottom = new Point(rectangle.Right, rectangle.Bottom);
      }
      // Vertices are 1-based, and the last edge wraps back to vertex 1. With
      // (0,0),(10,0),(10,6),(0,6), edge 1 is horizontal with centre (5,0) and flag false, and edge
      // 2 is vertical with centre (10,3) and flag true.
      int vertexCount = poly.GetState_VerticesCount();
      handles.SegmentCenters = new Tuple<Point, bool>[vertexCount];
      TLocation vertex = default(TLocation), nextVertex = default(TLocation);
      for (int i = 1; i <= vertexCount; i++)
      {
        // Each vertex after the first reuses the previous nextVertex, so each vertex is fetched
        // only once more.
        if (i == 1)
          vertex = poly.GetState_Vertex(i);
        else
          vertex = nextVertex;
        if (i < vertexCount)
          nextVertex = poly.GetState_Vertex(i + 1);
        else
          nextVertex = poly.GetState_Vertex(1);

        // Only axis-aligned edges get a centre handle; diagonal edges leave a null entry that
        // callers skip. Integer division truncates, so the midpoint of 0 and 5 is 2.
        if (vertex.X == nextVertex.X)
          handles.SegmentCenters[i - 1] =
            new Tuple<Point, bool>(new Point(vertex.X, (vertex.Y + nextVertex.Y)/2), true);
        else if (vertex.Y == nextVertex.Y)
          handles.SegmentCenters[i - 1] =
            new Tuple<Point, bool>(new Point((vertex.X + nextVertex.X)/2, vertex.Y), false);
      }

      return handles;
    }

    /// <summary>
    /// In this class the value is always false; derived classes can override it to suppress the
    /// fill and the auto-close drawing.
    /// </summary>
    protected virtual bool IsCollapsed(IStraightPolygon poly)
    {
      return false;
    }

    protected virtual Point[] SetupVertexList(IStraightPolygon poly)
    {
      int vertexCount = poly.GetState_VerticesCount();
      Point[] vertexList = new Point[vertexCount];
      // Maps the 1-based polygon vertices to a 0-based array.
      for (int i = 0; i < vertexCount; i++)
        vertexList[i] = poly.GetState_Vertex(i + 1).ToPoint();
      return vertexList;
    }
    
    private bool IsPlaced(IStraightPolygon poly)
    {
      // A missing original counts as not placed.
      return poly.GetState_Original()?.GetState_IsInContainer() ?? false;
    }
    
    private bool HasAutoCloseSegments(IStraightPolygon poly, int vertexCount)
    {
      return !IsCollapsed(poly) && vertexCount > 3;
    }
    #endregion

    #region DRAW

    protected virtual void DrawNormalBorder(ISchPainterContext context, PenInfo pen, Point[] points)
    {
      DrawPolygon(context, pen, points);
    }

    protected virtual void DrawNormal(ISchPainterContext context, DrawObjectInfo drawObject, IStraightPolygon poly, TLineStyle lineStyle, Color buttonColor)
    {
      // Nothing is drawn without an owner document.
      if (context.DrawProperties.OwnerDocument == null)
        return;
      bool isCollapsed = IsCollapsed(poly);
      bool transparent = poly.GetState_Transparent();

      Point[] vertexList = SetupVertexList(poly);
      Color areaColor = ColorManager.FromDelphiColor(poly.GetState_AreaColor());
      Color drawColor = ColorManager.FromDelphiColor(poly.GetState_Color());
      TSize lineWidth = poly.GetState_LineWidth();
      if (!transparent && !isCollapsed)
      {
        BrushInfo brush = GetBrushInfo(context, areaColor, false);
        FillPolygon(context, brush, vertexList);
      }
      // Takes the open-polyline path for unplaced polygons with more than three vertices inside an
      // "InvertedObjects" group.
      if (context.DrawGroup.Group.HasParent("InvertedObjects") && !IsPlaced(poly) && HasAutoCloseSegments(poly, vertexList.Length))
      {
        if (vertexList.Length > 4)
        {
          // A zero width is raised to eS1 so the body line stays visible.
          var size = lineWidth;
          if (size == TSize.eS0)
            size = TSize.eS1;
          // The body is the first n-3 vertices; with 7 vertices, indices 0 to 3 are drawn
          // unclosed.
          var subVertexList = new Point[vertexList.Length - 3];
          Array.Copy(vertexList, subVertexList, subVertexList.Length);
          PenInfo renderfeatures = GetPenInfo(context, drawColor, SchematicConstants.LineWidth[size], SchematicConstants.LineStyle[lineStyle], 1f);
          DrawLines(context, renderfeatures, subVertexList);
        }
        // The cap is the last four vertices plus vertex 0. With 7 vertices, that is 3, 4, 5, 6, 0,
        // drawn solid at eS0. The early return skips the normal border.
        var capVertexList = new Point[5];
        Array.Copy(vertexList, vertexList.Length - capVertexList.Length + 1, capVertexList, 0, capVertexList.Length - 1);
        capVertexList[capVertexList.Length - 1] = vertexList[0];
        PenInfo capRenderFeatures = GetPenInfo(context, drawColor, SchematicConstants.LineWidth[TSize.eS0], DashStyleInfo.Solid, 1f);
        DrawLines(context, capRenderFeatures, capVertexList);
        return;
      }
      Color areaColorInverted = context.DrawProperties.DocumentAreaColor;
      PenInfo penInformation = GetPenInfo(context, drawColor, SchematicConstants.LineWidth[lineWidth], SchematicConstants.LineStyle[lineStyle], 1f);
      // The fill is skipped when the area colour matches the document's area colour.
      if (areaColorInverted != areaColor)
      {
        Color fillColor = areaColor;
        if (transparent && !isCollapsed)
          fillColor = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, fillColor);
        BrushInfo brushInfo = GetBrushInfo(context, fillColor, false);
        // With a transparent back group, the fill goes into a group keyed by the object's id, and
        // it is painted only when CreateOrFindEmptyGroup returns true.
        if (context.TransparentBackGroup != null)
        {
          string transparentBackId = drawObject.GetTransparentBackId(context);
          IGeometryGroupContext backTransparent;
          if (context.Graphics.CreateOrFindEmptyGroup(context.TransparentBackGroup, transparentBackId, out backTransparent))
            FillPolygon(context.CloneWithNewGroup(backTransparent), brushInfo, vertexList);
        }
        else
          FillPolygon(context, brushInfo, vertexList);
      }

      // The border is drawn last so it lies over any fill.
      DrawNormalBorder(context, penInformation, vertexList);
    }
    #endregion DRAW

    public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context)
    {
      var poly = graphicalObject.DrawObj as IStraightPolygon;
      if (poly == null)
        return;
      PenInfo pen = GetGraphicalHandlePen(context);
      BrushInfo brush = GetGraphicalHandleBrush(context, graphicalObject);
      Handles handles = GetHandles(graphicalObject, poly);

      // The handles drawn here match exactly the set HitTest checks.
      if (IsSimple(poly))
      {
        DrawGraphicalHandle(context, handles.LocationLeftBottom, brush, pen);
        DrawGraphicalHandle(context, handles.LocationLeftTop, brush, pen);
        DrawGraphicalHandle(context, handles.LocationRightBottom, brush, pen);
        DrawGraphicalHandle(context, handles.LocationRightTop, brush, pen);
      }
      for (int i = 0; i < handles.SegmentCenters.Length; i++)
      {
        Tuple<Point, bool> segmentCenter = handles.SegmentCenters[i];
        if (segmentCenter == null)
          continue;
        DrawGraphicalHandle(context, segmentCenter.Item1, brush, pen);
      }
    }

    public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y)
    {
      var poly = graphObject.DrawObj as IStraightPolygon;
      if (poly == null)
        return THitTestResult.eHTR_NoHit;

      // Handles respond only on a selected polygon. Corners are tested before edge centres, and
      // the first match wins.
      if (poly.GetState_Selection())
      {
        Handles handles = GetHandles(graphObject, poly);

        if (IsSimple(poly))
        {
          if (context.Settings.IsPointOnHandle(handles.LocationRightTop, x, y))
            return THitTestResult.eHTR_BorderTopRight;
          if (context.Settings.IsPointOnHandle(handles.LocationLeftBottom, x, y))
            return THitTestResult.eHTR_BorderBottomLeft;
          if (context.Settings.IsPointOnHandle(handles.LocationLeftTop, x, y))
            return THitTestResult.eHTR_BorderTopLeft;
          if (context.Settings.IsPointOnHandle(handles.LocationRightBottom, x, y))
            return THitTestResult.eHTR_BorderBottomRight;
        }

        for (int i = 0; i < handles.SegmentCenters.Length; i++)
        {
          Tuple<Point, bool> segmentCenter = handles.SegmentCenters[i];
          if (segmentCenter == null)
            continue;
          if (context.Settings.IsPointOnHandle(segmentCenter.Item1, x, y))
          {
            // Item2 is true for an edge whose endpoints share an X value.
            if (segmentCenter.Item2)
              return THitTestResult.eHTR_BorderVertical;
            return THitTestResult.eHTR_BorderHorizontal;
          }
        }
      }

      THitTestResult hitTestResult = base.HitTest(context, graphObject, hitTester, x, y);
      // A transparent hit is reported as a full hit, so clicks inside a transparent polygon still
      // select it.
      if (hitTestResult == THitTestResult.eHTR_TransparentHit)
        hitTestResult = THitTestResult.eHTR_Hit;
      return hitTestResult;
    }

    /// <summary>
    /// Holds the handle positions for one polygon. The corner points are set only when IsSimple is
    /// true.
    /// </summary>
    protected class Handles
    {
      public Point LocationRightTop { get; set; }
      public Point LocationLeftBottom { get; set; }
      public Point LocationLeftTop { get; set; }
      public Point LocationRightBottom { get; set; }

      /// <summary>
      /// Holds one entry per edge in vertex order, with null for edges that are not axis-aligned.
      /// </summary>
      public Tuple<Point, bool>[] SegmentCenters { get; set; }
    }
  }
}
