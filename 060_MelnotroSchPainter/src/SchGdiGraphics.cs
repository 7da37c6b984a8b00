/*
 * Wraps GDI drawing so that semi-transparent fills can be recorded in a metafile. Each fill whose
 * brush alpha is below 255 is bracketed by two GDI comment records carrying the alpha, and in most
 * cases the fill itself is drawn with an opaque copy of the brush. The opening record carries the
 * brush alpha and the closing one carries 255, so the marker covers only the fill between them.
 * Once writing a comment fails, isMetafile becomes false and every later fill goes straight to the
 * base class.
 */
namespace Melnotro.Sch.Painter
{
  #region using ...

  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;

  using Melnotro.GeometryMaker;

  using SharpDX.Mathematics.Interop;
  using System.Runtime.InteropServices;

  #endregion using ...

  //-----------------------------------------------------------------------
  // Melnotro.Sch.Painter.SchGdiGraphics
  //-----------------------------------------------------------------------
  /// <summary>
  /// Represent schematic graphics
  /// </summary>
  /// <remarks>
  /// Represent schematic graphics
  /// </remarks>
  /// <date>10/23/2015 4:54:58 PM</date>
  public class SchGdiGraphics : Melnotro.GeometryMaker.GdiGraphics
  {
    IntPtr dc;
    // GDI function for comments
    [DllImport("gdi32")]
    static extern bool GdiComment(IntPtr dc, int size, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] data);

    /// <summary>
    /// Comment payload: a fixed marker followed by two bytes. SetAlphaBrush overwrites the last
    /// byte with the alpha before each GdiComment call, and the same array is reused for every
    /// call.
    /// </summary>
    byte[] setAlphaBrush = new byte[]{ (byte)'S', (byte)'e', (byte)'t', (byte)'A', (byte)'l', (byte)'p', (byte)'h', (byte)'a', (byte)'B',
      (byte)'r', (byte)'u', (byte)'s', (byte)'h', 0, 0 };

    bool isMetafile = true;


    public SchGdiGraphics(IntPtr dc) : base(dc)
    {
      this.dc = dc;
    }

    #region Overridden Graphics Members
    public override void FillEllipse(BrushInfo brush, float x, float y, float width, float height)
    {
      if(!isMetafile || brush.Color.A == 255)
      {
        base.FillEllipse(brush, x, y, width, height);
        return;
      }

      SetAlphaBrush(brush.Color.A);
      base.FillEllipse(new BrushInfo(Color.FromArgb(255, brush.Color)), x, y, width, height);
      SetAlphaBrush(255);
    }

    public override void FillRectangle(BrushInfo brush, float x1, float y1, float x2, float y2)
    {
      if(!isMetafile || brush.Color.A == 255)
      {
        base.FillRectangle(brush, x1, y1, x2, y2);
        return;
      }

      SetAlphaBrush(brush.Color.A);
      base.FillRectangle(brush, x1, y1, x2, y2);
      SetAlphaBrush(255);
    }

    public override void FillRoundedRectangle(BrushInfo brush, float x1, float y1, float x2, float y2,
                                            float cornerXRadius, float cornerYRadius)
    {
      if(!isMetafile || brush.Color.A == 255)
      {
        base.FillRoundedRectangle(brush, x1, y1, x2, y2, cornerXRadius, cornerYRadius);
        return;
      }

      BrushInfo newBrush = brush;
      // The corner radius is mapped through the current transform into device units. Only when
      // both mapped radii are at least 1 is the brush swapped for an opaque copy. For example,
      // radius 0.5 at scale 4 maps to 2 and switches, while at scale 1 it stays 0.5 and the
      // original brush is kept.
      PointF[] pt = { new PointF(cornerXRadius, cornerYRadius) };
      Transform.TransformVectors(pt);

      if(pt[0].X >= 1 && pt[0].Y >= 1)
      {
        newBrush = new BrushInfo(Color.FromArgb(255, brush.Color));
      }

      SetAlphaBrush(brush.Color.A);
      base.FillRoundedRectangle(newBrush, x1, y1, x2, y2, cornerXRadius, cornerYRadius);
      SetAlphaBrush(255);

    }

    public override void FillPolygons(BrushInfo brush, RawVector2[][] points, FillMode fillMode, ref IDisposable cacheItem)
    {
      if(!isMetafile || brush.Color.A == 255)
      {
        base.FillPolygons(brush, points, fillMode, ref cacheItem);
        return;
      }

      SetAlphaBrush(brush.Color.A);
      base.FillPolygons(new BrushInfo(Color.FromArgb(255, brush.Color)), points, fillMode, ref cacheItem);
      SetAlphaBrush(255);
    }
    #endregion

    void SetAlphaBrush(byte value)
    {
      if(!isMetafile)
      {
        return;
      }

      setAlphaBrush[setAlphaBrush.Length - 1] = value;

      if(!GdiComment(dc, setAlphaBrush.Length, setAlphaBrush))
      {
        isMetafile = false;
      }
    }
  }
}
