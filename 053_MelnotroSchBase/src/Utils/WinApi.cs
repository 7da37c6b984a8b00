/*
 * Platform invoke declarations for the GDI and user32 calls the schematic drawing code makes. They
 * cover device capabilities, memory device contexts, selecting and deleting GDI objects, stretched
 * bit-block transfers, saving and restoring device-context state, and reading or setting the
 * mapping mode and the window and viewport origin and extent. No call here checks errors; callers
 * get the raw Win32 return values. The Set...Ex calls come in two forms: an IntPtr form whose
 * default discards the previous value, and an array form that receives it.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Melnotro.Sch.Base.Utils
{
    /// <summary>
    /// The Win32 GDI and user calls the schematic code makes on device contexts.
    /// </summary>
    public static class WinApi
    {
        /// <summary>
        /// Raster operations for StretchBlt: SRCCOPY copies the source, SRCPAINT ORs it into the
        /// destination, and SRCAND ANDs it into the destination.
        /// </summary>
        public enum TernaryRasterOperations : uint
        {
            SRCCOPY = 0x00CC0020,
            SRCPAINT = 0x00EE0086,
            SRCAND = 0x008800C6
        }

        /// <summary>
        /// Indexes for GetDeviceCaps: HORZSIZE and VERTSIZE give the physical size in millimetres,
        /// HORZRES and VERTRES give the size in pixels; 1920 pixels over 508 mm is about 3.78
        /// pixels per millimetre.
        /// </summary>
        public const int HORZSIZE = 4;
        public const int VERTSIZE = 6;
        public const int HORZRES = 8;
        public const int VERTRES = 10;

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// A memory context made here must be released with DeleteDC, and objects selected into it
        /// should be swapped back out first, because DeleteObject fails on an object that is still
        /// selected.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Returns the object that was selected before, which is what must be selected back before
        /// the context or the new object is released.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern bool StretchBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSrc,
            int xSrc, int ySrc, int wSrc, int hSrc, TernaryRasterOperations rop);

        /// <summary>
        /// Returns a level to hand to RestoreDC, or 0 on failure; RestoreDC with -1 restores the
        /// most recent save.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int SaveDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool RestoreDC(IntPtr hdc, int savedDc);

        [DllImport("gdi32.dll")]
        public static extern int GetMapMode(IntPtr hdc);

        /// <summary>
        /// Returns the previous mode, or 0 on failure, so a caller can put the mode back
        /// afterwards.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int SetMapMode(IntPtr hdc, int mode);

        [DllImport("gdi32.dll")]
        public static extern bool GetWindowOrgEx(IntPtr hdc, out Point point);

        [DllImport("gdi32.dll")]
        public static extern bool GetWindowExtEx(IntPtr hdc, out Size size);

        [DllImport("gdi32.dll")]
        public static extern bool GetViewportOrgEx(IntPtr hdc, out Point point);

        [DllImport("gdi32.dll")]
        public static extern bool GetViewportExtEx(IntPtr hdc, out Size size);

        /// <summary>
        /// The default IntPtr.Zero tells Windows not to return the previous origin.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool SetWindowOrgEx(IntPtr hdc, int x, int y, IntPtr oldPoint = default);

        [DllImport("gdi32.dll")]
        public static extern bool SetWindowExtEx(IntPtr hdc, int x, int y, IntPtr oldSize = default);

        [DllImport("gdi32.dll")]
        public static extern bool SetViewportOrgEx(IntPtr hdc, int x, int y, IntPtr oldPoint = default);

        [DllImport("gdi32.dll")]
        public static extern bool SetViewportExtEx(IntPtr hdc, int x, int y, IntPtr oldSize = default);

        /// <summary>
        /// The array forms take a one-element array whose first element receives the previous
        /// origin or extent.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool SetWindowOrgEx(IntPtr hdc, int x, int y, Point[] oldPoint);

        [DllImport("gdi32.dll")]
        public static extern bool SetWindowExtEx(IntPtr hdc, int x, int y, Size[] oldSize);

        [DllImport("gdi32.dll")]
        public static extern bool SetViewportOrgEx(IntPtr hdc, int x, int y, Point[] oldPoint);

        [DllImport("gdi32.dll")]
        public static extern bool SetViewportExtEx(IntPtr hdc, int x, int y, Size[] oldSize);

        /// <summary>
        /// Returns the handle of the window that had focus before, or zero when there was none or
        /// the call failed.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);
    }
}
