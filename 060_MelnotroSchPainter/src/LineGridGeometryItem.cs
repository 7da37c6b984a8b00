namespace Melnotro.Sch.Painter
{
  #region using ...

  using System;
  using Melnotro.GeometryMaker;
  using System.Windows;
  using SharpDX.Mathematics.Interop;

  #endregion using ...

  //-----------------------------------------------------------------------
  // Melnotro.Sch.Painter.LineGridGeometryItem
  //-----------------------------------------------------------------------
  /// <summary>
  /// Represent LineGrid geometry item.
  /// </summary>
  /// <remarks>
  /// Represent LineGrid geometry item.
  /// </remarks>
  /// <date>12/1/2010 4:17:49 PM</date>
  public class LineGridGeometryItem : GeometryItemBase
  {
    #region Private Members

    RawRectangleF rect, clipRect;
    float gridSize;
    PenInfo fullPen, halfPen;

    //------------------------------------------------------------------
    // TransformRect method
    //------------------------------------------------------------------
    // Summary:
    //  Transforms rectangle.
    // Parameters:
    //  rect - rectangle to be transformed.
    //  worldTransform - transformation to be applied.
    // Returns:
    //  transformed rectangle.
    //------------------------------------------------------------------
    RawRectangleF TransformRect(Rect rect, IDrawTransform worldTransform)
    {
      double x1 = rect.Left, x2 = rect.Right;
      double y1 = rect.Top, y2 = rect.Bottom;

      worldTransform.ApplyCoordXY(ref x1, ref y1);
      worldTransform.ApplyCoordXY(ref x2, ref y2);

      return new RawRectangleF(
        (float)Math.Min(x1, x2), (float)Math.Min(y1, y2),
        (float)Math.Max(x1, x2), (float)Math.Max(y1, y2)
      );
    }
    #endregion

    #region Constructors and Destructor

    //------------------------------------------------------------------
    // LineGridGeometryItem constructor
    //------------------------------------------------------------------
    // Summary:
    //  Initializes a new instance of LineGridGeometryItem
    //  class with the specified attributes.
    // Parameters:
    //  rect, clipRect -
    //    rect whithin which grid will be drawn and rect to which lines are clipped.
    //  gridSize - size of cell of the grid.
    //  fullPen, halfPen -
    //    pens for drawing grid.
    //  worldTransform - transformation which is applied to all coordinates of geometry item.
    // Returns: none
    //------------------------------------------------------------------
    public LineGridGeometryItem(Rect rect, Rect clipRect, double gridSize, PenInfo fullPen, PenInfo halfPen,
      IDrawTransform worldTransform)
    {
      this.rect = TransformRect(rect, worldTransform);
      this.clipRect = TransformRect(clipRect, worldTransform);
      this.gridSize = (float)worldTransform.ApplyZoom(gridSize);

      this.fullPen = fullPen.Transform(worldTransform);
      this.halfPen = halfPen.Transform(worldTransform);
    }
    #endregion

    #region Overridden GeometryItemBase Members

    //------------------------------------------------------------------
    // Draw method
    //------------------------------------------------------------------
    // Summary:
    //  Renders the instance.
    // Parameters:
    //  graphics - graphics.
    // Returns: none
    //------------------------------------------------------------------
    public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
    {
      halfPen.UpdateZoom(zoom);
      fullPen.UpdateZoom(zoom);

      RawRectangleF intersect = RawRectangleFHelper.Intersect(clipRect, drawRect);

      DrawLineGrid(graphics, rect, intersect, zoom);
    }

    //------------------------------------------------------------------
    // Dispose method
    //------------------------------------------------------------------
    // Summary:
    //  Disposes the instance.
    // Parameters: none
    // Returns: none
    //------------------------------------------------------------------
    public override void Dispose()
    {
      fullPen.Dispose();
      halfPen.Dispose();
    }

    //------------------------------------------------------------------
    // MakeTransparent method
    //------------------------------------------------------------------
    // Summary:
    //  Makes alpha of pens and brushes transparent.
    // Parameters:
    //  alpha - alpha.
    // Returns: none
    //------------------------------------------------------------------
    public override void MakeTransparent(byte alpha)
    {
      fullPen.MakeTransparent(alpha);
      halfPen.MakeTransparent(alpha);
    }

    //------------------------------------------------------------------
    // ClearCache method
    //------------------------------------------------------------------
    // Summary:
    //  Clears all cached graphics objects.
    // Parameters: none 
    // Returns: none
    //------------------------------------------------------------------
    public override void ClearCache()
    {
      fullPen.ClearCache();
      halfPen.ClearCache();
    }

    //------------------------------------------------------------------
    // CalcBounds method
    //------------------------------------------------------------------
    // Summary:
    //  Calculates outer/inner bounds.
    // Parameters:
    //  x1, y1, x2, y2 - the first and second points of the bounds.
    // Returns: none
    //------------------------------------------------------------------
    protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
    {
      x1 = clipRect.Left;
      x2 = clipRect.Right;
      y1 = clipRect.Top;
      y2 = clipRect.Bottom;
    }
    #endregion

    #region Supporting Methods

    //------------------------------------------------------------------
    // DrawLineGrid method
    //------------------------------------------------------------------
    // Summary:
    //  Draws line grid.
    // Parameters:
    //  graphics - graphics.
    //  drawRect - draw rect.
    //  drawClip - draw clip.
    //  zoom - zoom.
    // Returns: none
    //------------------------------------------------------------------
    void DrawLineGrid(I2DGraphics graphics, RawRectangleF drawRect, RawRectangleF drawClip, float zoom)
    {
      if (gridSize * zoom < 6)
      {
        return;
      }

      PenInfo pen;

      // Cells under 60 pixels use halfPen and larger cells use fullPen.
      if (gridSize * zoom < 60)
      {
        pen = halfPen;
      }
      else
      {
        pen = fullPen;
      }

      float clipRight = Math.Min(drawRect.Right, drawClip.Right);
      float clipLeft = Math.Max(drawRect.Left, drawClip.Left);
      float clipTop = Math.Max(drawRect.Top, drawClip.Top);
      float clipBottom = Math.Min(drawRect.Bottom, drawClip.Bottom);

      float delta;

      // With anti-aliasing the stroke spreads half its width on each side, so lines are pulled in
      // by half the width; without it, by the full width, so they do not overdraw the clip edges.
      if (RenderingSettings.UseAntiAliasing)
      {
        delta = pen.ZoomedWidth / 2;
      }
      else
      {
        delta = pen.ZoomedWidth;
      }

      float x = rect.Left;
      // Moves x back by a whole number of cells to near the left clip edge, so the loop skips
      // off-screen lines while keeping the grid phase set by rect.Left. For example, left 0, clip
      // 25 and grid 10 give index -2, so x starts at 20.
      int xindex = (int)((x - clipLeft) / gridSize);
      x = x - gridSize * xindex;

      while (x < clipRight)
      {
        // Lines exactly on the clip edge are skipped.
        if (x > clipLeft)
        {
          graphics.DrawLine(pen, x, clipTop + delta, x, clipBottom - delta);
        }

        x += gridSize;
      }

      float y = rect.Bottom;
      // The same phase alignment as above, taken from the bottom edge and stepping upward.
      int yindex = (int)((y - clipBottom) / gridSize);
      y = y - gridSize * yindex;

      while (y > clipTop)
      {
        if (y < clipBottom)
        {
          graphics.DrawLine(pen, clipLeft + delta, y, clipRight - delta, y);
        }

        y -= gridSize;
      }
    }
    #endregion
  }
}
