/*
 * Bitmap extensions for report images. CropClearPixels trims borders that hold only background
 * colours, meaning the top-left pixel's colour plus any extra colours given. It finds the borders
 * with four sampled scans over a caller-supplied pixel array indexed [y, x].
 * CropCentralRectInProportion cuts out a centred rectangle with a requested width-to-height ratio.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;
using System.Windows.Shapes;

namespace PDNAnalyzer.Source_Code.Report.Utils
{
    static public class BitmapExtension
    {
        static private int? GetMaxDirtyX(UInt32[,] pixels, System.Drawing.Bitmap bitmap, HashSet<UInt32> croppedColors)
        {
            // Scans every second column from the right and every second row. The one-pixel margin
            // (x + 1 here, x - 1 in the min scans) covers the neighbouring column that the stride
            // skips.
            for (int x = bitmap.Width - 1; x >= 0; x = x - 2)
            {
                for (int y = 0; y < bitmap.Height; y = y + 2)
                {
                    if (!croppedColors.Contains(pixels[y, x]))
                    {
                        return x + 1;
                    }
                }
            }

            return null;
        }
        static private int GetMinDirtyX(UInt32[,] pixels, System.Drawing.Bitmap bitmap, HashSet<UInt32> croppedColors)
        {
            for (int x = 0; x < bitmap.Width; x = x + 2)
            {
                for (int y = 0; y < bitmap.Height; y = y + 2)
                {
                    if (!croppedColors.Contains(pixels[y, x]))
                    {
                        return x - 1;
                    }
                }
            }

            return -1;
        }
        static private int? GetMaxDirtyY(UInt32[,] pixels, System.Drawing.Bitmap bitmap, HashSet<UInt32> croppedColors)
        {
            for (int y = bitmap.Height - 1; y >= 0; y = y - 2)
            {
                for (int x = 0; x < bitmap.Width; x = x + 2)
                {
                    if (!croppedColors.Contains(pixels[y, x]))
                    {
                        return y + 1;
                    }
                }
            }

            return null;
        }
        static private int? GetMinDirtyY(UInt32[,] pixels, System.Drawing.Bitmap bitmap, HashSet<UInt32> croppedColors)
        {
            for (int y = 0; y < bitmap.Height; y = y + 2)
            {
                for (int x = 0; x < bitmap.Width; x = x + 2)
                {
                    if (!croppedColors.Contains(pixels[y, x]))
                    {
                        return y - 1;
                    }
                }
            }

            return null;
        }

        public static System.Drawing.Bitmap CropClearPixels(this System.Drawing.Bitmap bitmap, ref UInt32[,] pixels, params UInt32[] additionalCroppedColors)
        {
            // The top-left pixel defines the background. The array must match the bitmap's size,
            // because the indices are taken from the bitmap's width and height.
            UInt32 firstPixelColor = pixels[0, 0];
            HashSet<UInt32> croppedColors = new HashSet<uint>();
            croppedColors.Add(firstPixelColor);
            foreach( var col in additionalCroppedColors)
            {
                croppedColors.Add(col);
            }

            int? minBorderX = GetMinDirtyX(pixels, bitmap, croppedColors);
            if (minBorderX == null) { return null; }

            int? maxBorderX = GetMaxDirtyX(pixels, bitmap, croppedColors);
            // Returns null when GetMaxDirtyX, GetMinDirtyY or GetMaxDirtyY samples no pixel
            // outside the cropped colours, that is, when the image is blank at every sampled
            // point.
            if (maxBorderX == null) { return null; }

            int? minBorderY = GetMinDirtyY(pixels, bitmap, croppedColors);
            if (minBorderY == null) { return null; }

            int? maxBorderY = GetMaxDirtyY(pixels, bitmap, croppedColors);
            if (maxBorderY == null) { return null; }

            // The margins may step past the image, so the start is clamped to 0 and the size to
            // what remains. Example: width 100, first dirty column 10 and last 91 give min 9, max
            // 92 and a width of min(84, 91) = 84.
            minBorderX = Math.Max(minBorderX.Value, 0);
            int width = Math.Min(maxBorderX.Value - minBorderX.Value + 1, bitmap.Width - minBorderX.Value);
            minBorderY = Math.Max(minBorderY.Value, 0);
            int height = Math.Min(maxBorderY.Value - minBorderY.Value + 1, bitmap.Height - minBorderY.Value);

            System.Drawing.Rectangle crop = new System.Drawing.Rectangle(minBorderX.Value, minBorderY.Value, width, height);
            return bitmap.Clone(crop, bitmap.PixelFormat);
        }

        public static Bitmap CropCentralRectInProportion(this Bitmap bitmap, double proportion)
        {
            double bitmapProp = (double)bitmap.Width / (double)bitmap.Height;
            // The proportion is width over height: when it is wider than the bitmap the height is
            // cut, otherwise the width. Example: a 1000 x 800 bitmap (1.25) with 2.0 gives height
            // 500 at offset 150, and with 1.0 gives width 800 at offset 100.
            if(proportion > bitmapProp)
            {
                int newHeight = (int)(bitmap.Height * (bitmapProp / proportion));
                int offsetY = (bitmap.Height - newHeight) / 2;
                return bitmap.Clone(new System.Drawing.Rectangle(0, offsetY, bitmap.Width, newHeight), bitmap.PixelFormat);
            }
            else
            {
                int newWidth = (int)(bitmap.Width * (proportion / bitmapProp));
                int offsetX = (bitmap.Width - newWidth) / 2;
                return bitmap.Clone(new System.Drawing.Rectangle(offsetX, 0, newWidth, bitmap.Height), bitmap.PixelFormat);
            }
        }
    }
}
