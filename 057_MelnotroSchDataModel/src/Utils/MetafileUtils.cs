/*
 * Draws a schematic view into a metafile device context. BeginGdiPlusDrawing records the window
 * and viewport origin and extent and the map mode, pushes the DC state, and switches to pixel
 * units with zero origins. EndGdiPlusDrawing writes all of that back and pops the state, so the
 * two must be called as a pair. PresentView runs between them and restores in a finally block.
 */
using System;
using System.Drawing;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Rt_Schematic;
using rt_basic;

namespace Melnotro.Sch.DataModel.Utils
{
    public static class MetafileUtils
    {
        private const int MM_TEXT = 1;

        /// <summary>
        /// Prepares a MetaFile DC for GDI+ drawing
        /// </summary>
        /// <param name="dc">The MetaFile DC</param>
        /// <param name="saveWindowOrg">The original Window Origin</param>
        /// <param name="saveWindowExt">The original Window Extent</param>
        /// <param name="saveViewPortOrg">The original Viewport Origin</param>
        /// <param name="saveViewPortExt">The original Viewport extent</param>
        /// <param name="saveMode">The original map mode</param>
        public static void BeginGdiPlusDrawing(System.IntPtr dc, out Point saveWindowOrg,
            out Size saveWindowExt, out Point saveViewPortOrg, out Size saveViewPortExt, out int saveMode)
        {
            WinApi.GetWindowOrgEx(dc, out saveWindowOrg);
            WinApi.GetWindowExtEx(dc, out saveWindowExt);
            WinApi.GetViewportOrgEx(dc, out saveViewPortOrg);
            WinApi.GetViewportExtEx(dc, out saveViewPortExt);
            WinApi.SaveDC(dc);
            saveMode = WinApi.GetMapMode(dc);
            // MM_TEXT maps one logical unit to one device pixel, and the zeroed origins make
            // drawing start at the device corner.
            WinApi.SetMapMode(dc, MM_TEXT);
            WinApi.SetWindowOrgEx(dc, 0, 0);
            WinApi.SetViewportOrgEx(dc, 0, 0);
        }

        public static void EndGdiPlusDrawing(IntPtr dc, Point saveWindowOrg, Size saveWindowExt, Point saveViewPortOrg,
            Size saveViewPortExt, int saveMode)
        {
            // GetMapMode returns 0 when it fails, so a zero mode is not written back.
            if (saveMode != 0)
            {
                WinApi.SetMapMode(dc, saveMode);
            }
            WinApi.SetWindowOrgEx(dc, saveWindowOrg.X, saveWindowOrg.Y);
            WinApi.SetWindowExtEx(dc, saveWindowExt.Width, saveWindowExt.Height);
            WinApi.SetViewportOrgEx(dc, saveViewPortOrg.X, saveViewPortOrg.Y);
            WinApi.SetViewportExtEx(dc, saveViewPortExt.Width, saveViewPortExt.Height);
            // -1 pops the state pushed by the SaveDC in BeginGdiPlusDrawing.
            WinApi.RestoreDC(dc, -1);
        }


        public static void PresentView(IntPtr dc, SCHInterfaces.ISCH_GraphicalViewInterface view, Basic.TCoordRect virtualRect)
        {
            BeginGdiPlusDrawing(dc, out Point saveWindowOrg, out Size saveWindowExt, 
                out Point saveViewPortOrg, out Size saveViewPortExt, out int saveMode);
            try
            {
                // Normalises the saved viewport into a rectangle with positive size, because an
                // extent may be negative. For example, origin (100, 50) with extent (-200, 400)
                // gives Left -100, Right 100, Top 50 and Bottom 450.
                TRect outRect = new TRect
                {
                    Left = Math.Min(saveViewPortOrg.X, saveViewPortOrg.X + saveViewPortExt.Width),
                    Top = Math.Min(saveViewPortOrg.Y, saveViewPortOrg.Y + saveViewPortExt.Height),
                    Right = Math.Min(saveViewPortOrg.X, saveViewPortOrg.X + saveViewPortExt.Width) +
                            Math.Abs(saveViewPortExt.Width),
                    Bottom = Math.Min(saveViewPortOrg.Y, saveViewPortOrg.Y + saveViewPortExt.Height) +
                             Math.Abs(saveViewPortExt.Height)
                };

                // Widens the virtual range by the viewport offset scaled to virtual units, since
                // the origins are now zero. Left 50 over a width of 200 with a virtual span of
                // 1000 gives deltaX 250, so x1-250 to x2+250 is drawn.
                int deltaX = (int) Math.Round((virtualRect.x2 - virtualRect.x1) *
                              ((double) outRect.Left / (outRect.Right - outRect.Left)));
                int deltaY = (int)Math.Round((virtualRect.y2 - virtualRect.y1) *
                              ((double)outRect.Top / (outRect.Bottom - outRect.Top)));

                view.PresentToDC(dc, outRect, virtualRect.x1 - deltaX, virtualRect.y1 - deltaY, virtualRect.x2 + deltaX, virtualRect.y2 + deltaY);
            }
            finally
            {
                EndGdiPlusDrawing(dc, saveWindowOrg, saveWindowExt, saveViewPortOrg, saveViewPortExt, saveMode);
            }
        }
    }
}
