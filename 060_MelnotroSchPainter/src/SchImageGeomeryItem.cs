/*
 * Places an image in a rectangle whose corners are transformed once at construction and kept
 * ordered, and renders it on each Draw through one of four paths. These are the stored error text,
 * a temporary bitmap when the graphics gives no device context, or a direct draw into the device
 * context, using the metafile variant when IsMetaFile is set. A failure during drawing is stored
 * in errorString and logged, and every later Draw shows only that text until ClearCache empties
 * it. The device context taken at the start of Draw is released on every path, including errors.
 */
namespace Melnotro.Sch.Painter
{
  #region using ...

  using System;
  using Melnotro.GeometryMaker;
  using System.Windows;
  using SharpDX.Mathematics.Interop;
  using System.Drawing;
  using Melnotro.GeometryMaker.GeometryItem;
	using NLog;

  #endregion using ...

  //-----------------------------------------------------------------------
  // Melnotro.Sch.Painter.SchImageGeomeryItem
  //-----------------------------------------------------------------------
  /// <summary>
  /// Represent image geometry item.
  /// </summary>
  /// <remarks>
  /// Represent image geometry item.
  /// </remarks>
  /// <date>9/1/2020 4:17:49 PM</date>
  public class SchImageGeomeryItem : GeometryItemBase
  {
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    #region Constructors and Destructor

    public SchImageGeomeryItem(SCHInterfaces.ISchImage image, FontInfo errorFont, BrushInfo errorBrush, double x1, double y1,
      double x2, double y2, IDrawTransform worldTransform, Rt_Util.TPaintColorMode colorMode)
    {
      this.image = image;
      this.colorMode = colorMode;

      // Both corners are transformed before ordering, so a transform that swaps them still yields
      // x1 <= x2 and y1 <= y2. For example, transformed corners (10,0) and (0,5) become x1=0,
      // y1=0, x2=10, y2=5.
      double x1t = x1, y1t = y1;
      worldTransform.ApplyCoordXY(ref x1t, ref y1t);
      double x2t = x2, y2t = y2;
      worldTransform.ApplyCoordXY(ref x2t, ref y2t);

      this.x1 = (float)Math.Min(x1t, x2t);
      this.y1 = (float)Math.Min(y1t, y2t);
      this.x2 = (float)Math.Max(x1t, x2t);
      this.y2 = (float)Math.Max(y1t, y2t);

      this.errorString = string.Empty;

      this.errorFont = errorFont;
      this.errorBrush = errorBrush;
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
      IntPtr dc = graphics.GetDC();

      try
      {
        if (errorString.Length > 0) //Don't do any more if there was an error.
        {
          DrawError(graphics);
        }
        else if (dc == IntPtr.Zero)
        {
          DrawWithBitmap(graphics);
        }
        else if (IsMetaFile)
        {
          // Item coordinates become device pixels relative to the draw rectangle's top-left
          // corner. For example, x1=12.5, drawRect.Left=10 and zoom=2 give a left edge of 5; the
          // width is (x2-x1)*zoom, rounded.
          image.DrawToMetafileHDC(dc, Round((x1 - drawRect.Left) * zoom), Round((y1 - drawRect.Top) * zoom), Round((x2 - x1) * zoom), Round((y2 - y1) * zoom), colorMode);
        }
        else
        {
          image.DrawToHDC(dc, Round((x1 - drawRect.Left) * zoom), Round((y1 - drawRect.Top) * zoom), Round((x2 - x1) * zoom), Round((y2 - y1) * zoom), colorMode);
        }

      }
      catch (Exception ex)
      {
        // Setting errorString makes the first branch of every later Draw skip the image, so a
        // failing image is not retried until ClearCache.
        errorString = String.Format("SchImageGeometryItem.Draw error: {0}", ex.Message);
        DrawError(graphics);
        Logger.Error(errorString);
      }
      finally
      {
        graphics.RelaseDC();
      }
    }

    private void DrawError(I2DGraphics graphics)
    {
      // Drawn at the item's top-left corner. textCacheItem holds whatever cache the graphics
      // returns, and ClearCache releases it.
      graphics.DrawString(errorString, this.errorFont, errorBrush, x1, y1, ref textCacheItem);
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
      ClearCache();
      image = null;
    }

    //------------------------------------------------------------------
    // MakeTransparent method
    //------------------------------------------------------------------
    // Summary:
    //  Does nothing for images.
    // Parameters:
    //  alpha - The alpha component of the color structure that specifies
    //          the transparency of the color structure.
    // Returns: none
    //------------------------------------------------------------------
    public override void MakeTransparent(byte alpha)
    {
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
      // Emptying the error lets the next Draw try the image again.
      errorString = string.Empty;
      errorFont?.ClearCache();
      errorBrush?.ClearCache();

      this.textCacheItem?.Dispose();
      this.textCacheItem = null;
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
    protected override void CalcBounds(ref float x1, ref float y1,
     ref float x2, ref float y2)
    {
      x1 = this.x1;
      x2 = this.x2;
      y1 = this.y1;
      y2 = this.y2;
    }
    #endregion

    private int Round(float x)
    {
      // Math.Round rounds midpoints to the nearest even integer, so 2.5 gives 2 and 3.5 gives 4.
      return (int)Math.Round(x);
    }

    private void DrawWithBitmap(I2DGraphics graphics)
    {
      // The image is first rendered at its original pixel size into a bitmap through a GDI+ device
      // context, which is released before the Graphics is disposed. Only then is the bitmap scaled
      // into the item rectangle at full opacity. A zero original size makes the Bitmap constructor
      // throw, and Draw's catch turns that into error text.
      int originalWidth = 0;
      int originalHeight = 0;
      image.GetImageOriginalSize(ref originalWidth, ref originalHeight);
      using (Bitmap imageBitmap = new Bitmap(originalWidth, originalHeight))
      {
        using (var g = Graphics.FromImage(imageBitmap))
        {
          IntPtr dc = g.GetHdc();
          try
          {
            if (IsMetaFile)
            {
              image.DrawToMetafileHDC(dc, 0, 0, imageBitmap.Width, imageBitmap.Height, colorMode);
            }
            else
            {
              image.DrawToHDC(dc, 0, 0, imageBitmap.Width, imageBitmap.Height, colorMode);
            }
          }
          finally
          {
            g.ReleaseHdc(dc);
          }
				}

				// A fresh cache slot is disposed right after the draw, so no image cache is kept
				// between draws.
				IDisposable tempCacheItem = null;
				graphics.DrawImage(imageBitmap, x1, y1, x2 - x1, y2 - y1, 1f, ref tempCacheItem);
				tempCacheItem?.Dispose();
			}
		}

    #region Fields and Properties

    /// <summary>
    /// Stays on the plain DrawToHDC path until a caller sets IsMetaFile.
    /// </summary>
    bool isMetaFile = false;

    SCHInterfaces.ISchImage image;
    Rt_Util.TPaintColorMode colorMode;
    string errorString;
    FontInfo errorFont;
    BrushInfo errorBrush;

    float x1, y1, x2, y2;
    // String cacheItem.
    IDisposable textCacheItem;
    #endregion

    #region Public Property Methods

    //-------------------------------------------------------------------
    // IsMetaFile property
    //-------------------------------------------------------------------
    // Gets/sets whether the graphics is metafile.
    //-------------------------------------------------------------------
    public bool IsMetaFile
    {
      get => isMetaFile; set => isMetaFile = value;
    }
    #endregion
  }
}
