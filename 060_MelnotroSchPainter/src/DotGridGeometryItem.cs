namespace Melnotro.Sch.Painter
{
  #region using ...

  using System;
  using Melnotro.GeometryMaker;
  using System.Windows;
  using SharpDX.Mathematics.Interop;

  #endregion using ...

  //-----------------------------------------------------------------------
  // Melnotro.Sch.Painter.DotGridGeometryItem
  //-----------------------------------------------------------------------
  /// <summary>
  /// Represent DotGrid geometryItem.
  /// </summary>
  /// <remarks>
  /// Represent DotGrid geometryItem.
  /// </remarks>
  /// <date>12/1/2010 4:17:49 PM</date>
  public class DotGridGeometryItem : GeometryItemBase
  {
    #region Private Members

    RawRectangleF rect, clipRect;
    float gridSize;
    PenInfo pen, backPen0, backPen1, backPen2;
    GridDotSize dotSize;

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
      // Both corners are transformed and then re-sorted with min/max, because a rotation can swap
      // left/right or top/bottom.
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
    // DotGridGeometryItem constructor
    //------------------------------------------------------------------
    // Summary:
    //  Initializes a new instance of DotGridGeometryItem
    //  class with the specified attributes.
    // Parameters:
    //  rect, clipRect -
    //    rect whithin which grid will be drawn and rect to which lines are clipped.
    //  gridSize - size of cell of the grid.
    //  pen, backPen0, backPen1, backPen2 -
    //    pens for drawing dots, backPen0 is used for medium dots,
    //    backPen1 is used for large dots, backPen2 is used for extra large dots.
    //  worldTransform - transformation which is applied to all coordinates of geometry item.
    // Returns: none
    //------------------------------------------------------------------
    public DotGridGeometryItem(Rect rect, Rect clipRect, double gridSize, PenInfo pen, PenInfo backPen0, PenInfo backPen1, PenInfo backPen2, GridDotSize dotSize, IDrawTransform worldTransform)
    {
      this.rect = TransformRect(rect, worldTransform);
      this.clipRect = TransformRect(clipRect, worldTransform);
      this.gridSize = (float)worldTransform.ApplyZoom(gridSize);

      this.pen = pen.Transform(worldTransform);
      this.backPen0 = backPen0.Transform(worldTransform);
      this.backPen1 = backPen1.Transform(worldTransform);
      this.backPen2 = backPen2.Transform(worldTransform);

      this.dotSize = dotSize;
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
      pen.UpdateZoom(zoom);
      backPen0.UpdateZoom(zoom);
      backPen1.UpdateZoom(zoom);
      backPen2.UpdateZoom(zoom);

      // The grid is only drawn where its clip rectangle overlaps the area being painted.
      RawRectangleF intersect = RawRectangleFHelper.Intersect(clipRect, drawRect);

      DrawDotGrid(graphics, rect, intersect, zoom);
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
      pen.Dispose();
      backPen0.Dispose();
      backPen1.Dispose();
      backPen2.Dispose();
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
      pen.MakeTransparent(alpha);
      backPen0.MakeTransparent(alpha);
      backPen1.MakeTransparent(alpha);
      backPen2.MakeTransparent(alpha);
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
      pen.ClearCache();
      backPen0.ClearCache();
      backPen1.ClearCache();
      backPen2.ClearCache();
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
    // GetSmartDotSize method
    //------------------------------------------------------------------
    // Summary:
    //  Gets the size of the dot.
    // Parameters:
    //  z1, z2 - grid size in zoomed units (z2 = z1 / 10).
    //  x, y - coordinates.
    //  dotStyle - dot style.
    // Returns:
    //  - 1: small dot.
    //  - 2: medium dot.
    //  - 3: large dot.
    //  - 4: extra large dot.
    //------------------------------------------------------------------
    int GetSmartDotSize(int z1, int z2, float x, float y, GridDotSize dotStyle)
    {
      int result = 1;

      // Levels depend on the on-screen cell size: z1 is the cell in pixels and z2 is a tenth of
      // that. Medium styles step on z1 at 33 and 70; the other styles step on z2 at 6, 33 and 70.
      if (dotStyle != GridDotSize.GridDotMedium && dotStyle != GridDotSize.GridDotSmallNoneOnAxes && z2 <= 6)
      {
        return result;
      }

      if (dotStyle == GridDotSize.GridDotMedium || dotStyle == GridDotSize.GridDotSmallNoneOnAxes)
      {
        if (z1 <= 33)
        {
          return result;
        }
      }

      if (dotStyle == GridDotSize.GridDotLargeNoneOnAxes || dotStyle == GridDotSize.GridDotSmallNoneOnAxes)
      {
        // Dots within half a unit of the grid centre lines stay small for the "NoneOnAxes" styles.
        if (Math.Abs(x) < 0.5 || Math.Abs(y) < 0.5)
        {
          return result;
        }
      }

      result = 2;

      if (dotStyle != GridDotSize.GridDotMedium && dotStyle != GridDotSize.GridDotSmallNoneOnAxes && z2 <= 33)
      {
        return result;
      }

      if (dotStyle == GridDotSize.GridDotMedium || dotStyle == GridDotSize.GridDotSmallNoneOnAxes)
      {
        if (z1 <= 70)
        {
          return result;
        }
      }

      result = 3;

      // Medium styles are capped at level 3.
      if (dotStyle == GridDotSize.GridDotMedium || dotStyle == GridDotSize.GridDotSmallNoneOnAxes)
      {
        return result;
      }

      if (z2 <= 70)
      {
        return result;
      }

      result = 4;

      return result;
    }

    //------------------------------------------------------------------
    // DrawLargeGridDot0 method
    //------------------------------------------------------------------
    // Summary:
    //  Draws medium dot.
    // Parameters:
    //  graphics - graphics.
    //  x, y - coordinates.
    //  pen - pen.
    //  zoom1 - length (count of pixels in zoomed units).
    // Returns: none
    //------------------------------------------------------------------
    void DrawLargeGridDot0(I2DGraphics graphics, float x, float y,
     PenInfo pen, float zoom1)
    {
      graphics.DrawLine(pen, x, y, x + zoom1, y);
      graphics.DrawLine(pen, x, y, x, y + zoom1);
    }

    //------------------------------------------------------------------
    // DrawLargeGridDot1 method
    //------------------------------------------------------------------
    // Summary:
    //  Draws large dot.
    // Parameters:
    //  graphics - graphics.
    //  x, y - coordinates.
    //  pen, backPen - pens.
    //  zoom1 - length (count of pixels in zoomed units).
    // Returns: none
    //------------------------------------------------------------------
    void DrawLargeGridDot1(I2DGraphics graphics, float x, float y,
      PenInfo pen, PenInfo backPen, float zoom1)
    {
      graphics.DrawLine(backPen, x - zoom1, y - zoom1, x - zoom1, y + zoom1);
      graphics.DrawLine(backPen, x + zoom1, y - zoom1, x + zoom1, y + zoom1);
      graphics.DrawLine(pen, x - zoom1, y, x + zoom1, y);
      graphics.DrawLine(pen, x, y - zoom1, x, y + zoom1);
    }

    //------------------------------------------------------------------
    // DrawLargeGridDot2 method
    //------------------------------------------------------------------
    // Summary:
    //  Draws extra large dot.
    // Parameters:
    //  graphics - graphics.
    //  x, y - coordinates.
    //  pen, backPen - pens.
    //  zoom1, zoom2 - length 2*zoom1 = zoom2 (count of pixels in zoomed units).
    // Returns: none
    //------------------------------------------------------------------
    void DrawLargeGridDot2(I2DGraphics graphics, float x, float y,
      PenInfo pen, PenInfo backPen, float zoom1, float zoom2)
    {
      // Pixel offsets of 2 and 1 around the centre build a larger block, with backPen strokes on
      // the outer columns framing the pen strokes inside.
      graphics.DrawLine(backPen, x - zoom2, y - zoom2, x - zoom2, y + zoom1);
      graphics.DrawLine(backPen, x + zoom1, y - zoom2, x + zoom1, y + zoom1);
      graphics.DrawLine(pen, x, y - zoom2, x, y + zoom1);
      graphics.DrawLine(pen, x + zoom1, y - zoom1, x + zoom1, y);
      graphics.DrawLine(pen, x - zoom1, y - zoom2, x - zoom1, y + zoom1);
      graphics.DrawLine(pen, x - zoom2, y - zoom2, x - zoom2, y);
    }

    //------------------------------------------------------------------
    // DrawDotGrid method
    //------------------------------------------------------------------
    // Summary:
    //  Draws dot grid.
    // Parameters:
    //  graphics - graphics.
    //  drawRect - draw rect.
    //  drawClip - draw clip.
    //  zoom - zoom.
    // Returns: none
    //------------------------------------------------------------------
    void DrawDotGrid(I2DGraphics graphics, RawRectangleF drawRect,
      RawRectangleF drawClip, float zoom)
    {
      // Below 6 pixels per cell the grid is too dense to draw, so nothing is drawn.
      if (gridSize * zoom < 6)
      {
        return;
      }

      // The axes for GetSmartDotSize pass through the centre of the grid rectangle.
      float originX = (drawRect.Left + drawRect.Right) / 2;
      float originY = (drawRect.Top + drawRect.Bottom) / 2;

      float clipRight = Math.Min(drawRect.Right, drawClip.Right);
      float clipLeft = Math.Max(drawRect.Left, drawClip.Left);
      float clipTop = Math.Max(drawRect.Top, drawClip.Top);
      float clipBottom = Math.Min(drawRect.Bottom, drawClip.Bottom);

      int zoomGridSizeInt = (int)Math.Round(gridSize * zoom);
      int zoomGridSize10Int = (int)Math.Round(gridSize * zoom / 10);
      // zoom1 is one screen pixel in world units, so dot sizes stay fixed on screen whatever the
      // zoom.
      float zoom1 = 1 / zoom;
      float zoom2 = 2 * zoom1;
      float _zoomDiv2 = 0.5f * zoom1;

      for (float x = drawRect.Left; x < clipRight; x += gridSize)
      {
        // Rows run upward from the bottom edge so the grid lines up with rect's bottom-left
        // corner.
        for (float y = drawRect.Bottom; y > clipTop; y -= gridSize)
        {
          switch (GetSmartDotSize(zoomGridSizeInt, zoomGridSize10Int, x - originX, y - originY, dotSize))
          {
            case 1:
            {
              if ((x > clipLeft) && (y < clipBottom))
              {
                graphics.DrawLine(pen, x - _zoomDiv2, y, x + _zoomDiv2, y);
              }

              break;
            }
            case 2:
            {
              if ((x > clipLeft) && (y < clipBottom))
              {
                DrawLargeGridDot0(graphics, x, y, backPen0, zoom1);
              }

              break;
            }
            case 3:
            {
              // Larger dots reach 1 or 2 pixels past their centre, so the edge test is loosened by
              // the same amount to keep partly visible dots at the clip edge.
              if ((x > (clipLeft - 1)) && (y < (clipBottom + 1)))
              {
                DrawLargeGridDot1(graphics, x, y, pen, backPen1, zoom1);
              }

              break;
            }
            default:
            {
              if ((x > (clipLeft - 2)) && (y < (clipBottom + 2)))
              {
                DrawLargeGridDot2(graphics, x, y, pen, backPen2, zoom1, zoom2);
              }

              break;
            }
          }
        }
      }
    }
    #endregion
  }
}
