namespace Melnotro.Sch.Painter
{
  #region using ...

  using System;
  using Melnotro.GeometryMaker;
  using System.Windows;
  using SharpDX.Mathematics.Interop;
  using System.Drawing;
  using Melnotro.GeometryMaker.GeometryItem;
  using System.Drawing.Drawing2D;

  #endregion using ...

  //-----------------------------------------------------------------------
  // Melnotro.Sch.Painter.CommentThreadGeometryItem
  //-----------------------------------------------------------------------
  /// <summary>
  /// Represent comment callout graphics.
  /// </summary>
  /// <remarks>
  /// The comment callout graphics is represented by a rounded rectangle and a speech tail.
  /// </remarks>
  /// <date>6/21/2021 4:17:49 PM</date>
  public class CommentThreadGeometryItem : GeometryItemBase
  {
    readonly float x;
    readonly float y;
    readonly PenInfo pen = null;
    readonly BrushInfo brush = null;
    readonly string text;
    readonly FontInfo font;
    readonly BrushInfo textBrush;

    readonly double reversedZoom;

    // Pen/brush cacheItem.
    IDisposable tailCacheItem;
    // String cacheItem.
    IDisposable textCacheItem;

    #region Constructors and Destructor

    //-------------------------------------------------------------------
    // CommentThreadGeometryItem constructor
    //-------------------------------------------------------------------
    // Summary:
    //  Initializes a new instance of CommentThreadGeometryItem
    //  class with the specified attributes.
    // Parameters:
    //  x, y, pen, brush, text, font, textBrush, transform -
    //    attributes of the instance to be constructed.
    // Returns: none
    //-------------------------------------------------------------------
    public CommentThreadGeometryItem(
      double x, double y, PenInfo pen, BrushInfo brush,
      string text, FontInfo font, BrushInfo textBrush,
      IDrawTransform transform)
    {
      // Apply transform to all input attributes.
      transform.ApplyCoordXY(ref x, ref y);
      // Assign instance attributes.
      this.x = (float)x; this.y = (float)y;
      this.pen = pen.Transform(transform);
      this.brush = brush.Transform(transform);
      this.text = text;
      this.font = font;
      this.textBrush = textBrush.Transform(transform);

      this.reversedZoom = transform.ReverseZoom(1.0D);
    }
    #endregion

    #region IDispose   Members

    //-------------------------------------------------------------------
    // Dispose method
    //-------------------------------------------------------------------
    // Summary:
    //  Disposes the instance.
    // Parameters: none
    // Returns: none
    //-------------------------------------------------------------------
    public override void Dispose()
    {
      ClearCache();
      pen.Dispose();
      brush.Dispose();
      textBrush.Dispose();
    }
    #endregion

    #region ClearCache Member

    //-------------------------------------------------------------------
    // ClearCache method
    //-------------------------------------------------------------------
    // Summary:
    //  Clears all cached graphics objects.
    // Parameters: none
    // Returns: none
    //-------------------------------------------------------------------
    public override void ClearCache()
    {
      pen.ClearCache();
      brush.ClearCache();
      textBrush.ClearCache();

      this.tailCacheItem?.Dispose();
      this.tailCacheItem = null;
      this.textCacheItem?.Dispose();
      this.textCacheItem = null;
    }
    #endregion

    #region MakeTransparent Member

    //-------------------------------------------------------------------
    // MakeTransparent method
    //-------------------------------------------------------------------
    // Summary:
    //  Sets alpha property of the pen and brushes.
    // Parameters:
    //  alpha -
    //    The alpha component of the color structure that specifies
    //    the transparency of the color structure.
    // Returns: none
    //-------------------------------------------------------------------
    public override void MakeTransparent(byte alpha)
    {
      pen.MakeTransparent(alpha);
      brush.MakeTransparent(alpha);
      textBrush.MakeTransparent(alpha);
    }

    #endregion

    #region CalcBounds Member

    //--------------------------------------------------------------------
    // CalcBounds method
    //--------------------------------------------------------------------
    // Summary:
    //  Calculates outer/inner bounds.
    // Parameters:
    //  x1, y1, x2, y2 - the first and second points of the bounds.
    // Returns: none
    //--------------------------------------------------------------------
    protected override void CalcBounds(ref float x1, ref float y1, ref float x2, ref float y2)
    {
    }
    #endregion

    #region Overridden GeometryItemBase Members

    //--------------------------------------------------------------------
    // Draw method
    //--------------------------------------------------------------------
    // Summary:
    //  Renders the instance.
    // Parameters:
    //  graphics - graphics.
    // Returns: none
    //--------------------------------------------------------------------
    public override void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom)
    {
      // The global anti-aliasing flag and the per-graphics override are both saved before forcing
      // them on, so the finally block can restore the caller's state even if measuring or drawing
      // throws.
      bool oldAntiAliasing = RenderingSettings.UseAntiAliasing;
      bool? oldForcedAA = graphics.ForcedAntiAliasing;
      RenderingSettings.UseAntiAliasing = true;
      graphics.ForcedAntiAliasing = true;
      try
      {
        float fSize = 1.3f;
        // The font scale depends on both the transform's reverse zoom and the current view zoom,
        // so the callout text keeps roughly the same on-screen size at any zoom; 1.3 enlarges it a
        // little.
        var scaleTransform = new ScaleTransform(0, 0, reversedZoom / zoom / 1E+8 * fSize, reversedZoom / zoom / 1E+8 * fSize);
        var tFont = font.Transform(scaleTransform);

        // calculate sizes
        SizeF textSize = graphics.MeasureString(text, tFont);
        // Measuring with an extra "W" gives the bubble one wide character of padding beyond the
        // text, and the height is then stretched by 1.5 for vertical padding.
        SizeF textHeightSize = graphics.MeasureString(text + "W", tFont);
        textHeightSize.Height *= 1.5f;

        // Corner radius and the gap reserved for the tail both scale with the padded text height;
        // for a height of 30 they are 5 and 10.
        float CornerRadius = textHeightSize.Height / 6;
        float MainSpacing = textHeightSize.Height / 3;
        // The bubble sits above the anchor point, lifted by MainSpacing so the tail can fill the
        // gap between the bubble's bottom edge and (x, y).
        RawRectangleF drawRectZoomed = new RawRectangleF(x, y - textHeightSize.Height - MainSpacing, x + textHeightSize.Width, y - MainSpacing);
        // This rectangle ends exactly at the anchor point, and the tail's tip at its bottom-left
        // corner is the point the comment refers to.
        RawRectangleF drawRectTotal = new RawRectangleF(x, y - textHeightSize.Height, x + textHeightSize.Width, y);

        // draw
        pen.UpdateZoom(zoom);
        graphics.FillRoundedRectangle(brush, drawRectZoomed.Left, drawRectZoomed.Top, drawRectZoomed.Right, drawRectZoomed.Bottom, CornerRadius, CornerRadius);
        graphics.DrawRoundedRectangle(pen, drawRectZoomed.Left, drawRectZoomed.Top, drawRectZoomed.Right, drawRectZoomed.Bottom, CornerRadius, CornerRadius);

        // tail
        var zoomedWidth = pen.ZoomedWidth;
        // The tail is a triangle from the anchor up the left edge into the bubble; the pen width
        // is added so its fill covers the bubble outline where the two meet.
        var tailCoords = new RawVector2[] {
          new RawVector2(   drawRectTotal.Left, drawRectTotal.Bottom),
          new RawVector2(   drawRectTotal.Left, drawRectTotal.Bottom - MainSpacing - CornerRadius),
          new RawVector2(   drawRectTotal.Left + MainSpacing + zoomedWidth, drawRectTotal.Bottom - MainSpacing - zoomedWidth)
        };
        // The previous polygon cache item is disposed and the slot cleared, so a new polygon cache
        // item is built on each draw.
        tailCacheItem?.Dispose();
        tailCacheItem = null;
        graphics.FillPolygons(brush, new RawVector2[][] { tailCoords }, FillMode.Alternate, ref tailCacheItem);
        graphics.DrawLine(pen, tailCoords[0].X, tailCoords[0].Y, tailCoords[1].X, tailCoords[1].Y);
        // Only the two outer edges of the tail are stroked; the edge inside the bubble stays
        // unstroked so the tail blends into the fill.
        graphics.DrawLine(pen, tailCoords[0].X, tailCoords[0].Y, tailCoords[2].X - zoomedWidth, tailCoords[2].Y + zoomedWidth);

        // text
        var textCenterX = (drawRectZoomed.Left + drawRectZoomed.Right) / 2 - textSize.Width / 2;
        // The text is centred on its own unpadded size inside the padded bubble.
        var textCenterY = (drawRectZoomed.Top + drawRectZoomed.Bottom) / 2 - textSize.Height / 2;
        // As with the tail, the previous text cache item is disposed here; ClearCache
        // releases the last one.
        textCacheItem?.Dispose();
        textCacheItem = null;
        graphics.DrawString(text, tFont, textBrush, textCenterX, textCenterY, ref textCacheItem);
      }
      finally
      {
        RenderingSettings.UseAntiAliasing = oldAntiAliasing;
        graphics.ForcedAntiAliasing = oldForcedAA;
      }
    }

    #endregion
  }
}
