/*
 * Holds one decoded image with the raw bytes it came from, and supplies the behavior shared by all
 * image kinds: format checks, a factory that picks the concrete class from a graphic class name,
 * hashing of the raw bytes, export to a file or a BMP preview, rotation through a derived hook,
 * and drawing into a device context. Derived classes supply the decoded size, both Draw overloads,
 * print-size scaling and rotation. DrawToMetafile calls CalcMetafilePrintSize, then
 * CreatePictureByColorMode, which calls the protected Draw, and then blits the result, through a
 * mask when Transparent is set. RawData is kept for the object's whole lifetime and is re-read
 * from position 0 by hashing, saving and rotation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.ImageCache;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Rt_Schematic;
using Rt_Util;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    public abstract class ImageBase : IDisposable
    {
        /// <summary>
        /// The undecoded source stream, shared with derived classes, which decode from it and, for
        /// enhanced metafiles, read and rewrite its last byte.
        /// </summary>
        protected readonly Stream RawData;
        /// <summary>
        /// Computed lazily by GetHash and then reused; null means it has not been computed yet.
        /// </summary>
        private string imageHash;

        public abstract bool IsLoaded { get; }
        public abstract int Width { get; }
        public abstract int Height { get; }
        public abstract string GraphicClass { get; }

        /// <summary>
        /// Set by derived constructors; when true, DrawToMetafile builds a mask so that non-opaque
        /// pixels leave the target unchanged.
        /// </summary>
        protected bool Transparent { get; set; }

        public TRotationBy90 Orientation { get; }

        public ImageId ImageId { get; }

        /// <summary>
        /// Approximate memory cost of decoding, set once by FromImageFormat from the change in
        /// process private memory around construction.
        /// </summary>
        public long OccupiedMemory { get; private set; }

        /// <summary>
        /// Maps graphic class names to GDI+ encoders for re-encoding; "TSVGImage" has no entry, so
        /// only raster and metafile classes can use it.
        /// </summary>
        protected readonly Dictionary<string, ImageFormat> ImageFormatInternal = new()
        {
            { "TBitmap", ImageFormat.Bmp },
            { "TJPEGImage", ImageFormat.Jpeg },
            { "TMetafile", ImageFormat.Emf },
            { "TdxPNGImage", ImageFormat.Png },
            { "TGifImage", ImageFormat.Gif }
        };

        public abstract void Draw(Graphics g, int x, int y, int width, int height, out string errorMessage);
        protected abstract void Draw(Graphics g, int width, int height, ImageAttributes imageAttributes, out string errorMessage);
        protected abstract void CalcMetafilePrintSize(ref int width, ref int height);

        public abstract void SaveToStream(Stream buffer);

        protected abstract ImageId RotateInternal(TRotationBy90 rotation, out string errorMessage);

        protected ImageBase(ImageId imageId, Stream rawData, TRotationBy90 orientation)
        {            
            RawData = rawData;
            Orientation = orientation;
            ImageId = imageId;
        }

        public virtual bool IsBitmap => false;

        /// <summary>
        /// Width over height, e.g. 300x150 gives 2.0; returns 0 when Height is 0, so an unloaded
        /// image never divides by zero.
        /// </summary>
        public double ImageRatio => Height > 0 ? (double)Width / Height : 0;

        /// <summary>
        /// The raster classes only need GDI+ to open the stream, a metafile passes either the
        /// enhanced-metafile header check or the GDI+ decode, and unknown names fail. The header
        /// check seeks into the stream, which is why the constructors rewind before decoding.
        /// </summary>
        public static bool IsValidImageStream(Stream stream, string format)
        {
            switch (format)
            {
                case "TBitmap":
                case "TJPEGImage":
                case "TdxPNGImage":
                case "TGifImage":
                    return ImageBmp.IsValidImageStream(stream);

                case "TMetafile":
                    return ImageEnhancedMetafile.IsValidImageStream(stream) || ImageBmp.IsValidImageStream(stream);

                case "TSVGImage":
                    return ImageSvg.IsValidImageStream(stream);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Accepts exactly the six class names that FromImageFormat can construct.
        /// </summary>
        public static bool IsValidImageFormat(string format)
        {
            if (format == "TBitmap" || format == "TJPEGImage" || format == "TdxPNGImage" || format == "TMetafile" || format == "TSVGImage" || format == "TGifImage")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for an unknown name, and null with the exception message when decoding
        /// throws. A "TMetafile" stream that fails the enhanced-metafile header check is built as a
        /// Windows metafile. The memory figure is the change in the process's private memory across
        /// construction, so it also counts anything else the process allocated in that window.
        /// </summary>
        public static ImageBase FromImageFormat(ImageId imageId, Stream stream, string imageFormat, TRotationBy90 orientation, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                Process process = Process.GetCurrentProcess();
                long initialMemory = process.PrivateMemorySize64;
                ImageBase image = imageFormat switch
                {
                    "TBitmap" => new ImageBmp(imageId, stream, orientation),
                    "TJPEGImage" => new ImageJpg(imageId, stream, orientation),
                    "TdxPNGImage" => new ImagePng(imageId, stream, orientation),
                    "TMetafile" => ImageEnhancedMetafile.IsValidImageStream(stream) ? new ImageEnhancedMetafile(imageId, stream, orientation) : new ImageWindowsMetafile(imageId, stream, orientation),
                    "TSVGImage" => new ImageSvg(imageId, stream, orientation),
                    "TGifImage" => new ImageGif(imageId, stream, orientation),
                    _ => null
                };

                // Process caches its counters, so without Refresh the second read would return the
                // first value and the difference would be 0.
                process.Refresh();
                image?.SetOccupiedMemory(process.PrivateMemorySize64 - initialMemory);
                return image;
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the lowercase hex MD5 of the whole raw stream, 32 characters once BitConverter's
        /// dashes are removed; an empty stream yields an empty string. The result is cached, so
        /// later changes to RawData are not reflected. For enhanced metafiles the trailing
        /// orientation byte is part of the hashed bytes.
        /// </summary>
        public string GetHash()
        {
            if (imageHash != null)
            {
                return imageHash;
            }

            if (RawData.Length == 0)
            {
                imageHash = string.Empty;
                return imageHash;
            }
            
            // Hashing reads from the current position, so rewind to cover the whole stream.
            RawData.Position = 0;
            using var md5 = MD5.Create();
            imageHash = BitConverter.ToString(md5.ComputeHash(RawData)).Replace("-", "").ToLower();
            return imageHash;
        }

        /// <summary>
        /// The intermediate bitmap's pixel size comes from CalcMetafilePrintSize, the position and
        /// size are recorded with ImageMetafilePositionSize, and then the bitmap is stretched into
        /// the target rectangle. Errors come back through errorMessage and leave nothing drawn.
        /// </summary>
        public void DrawToMetafile(IntPtr handle, int x, int y, int width, int height, TPaintColorMode colorMode, SchDataImage dataImage, out string errorMessage)
        {
            int bmpWidth = width;
            int bmpHeight = height;
            // Turns the target size into the resolution to render at; the rule for this depends on
            // the derived class.
            CalcMetafilePrintSize(ref bmpWidth, ref bmpHeight);

            // drawing to metafile and then to printer/pdf give some blur effect
            // workaround - just save info about image position-size for generating PDF with image commands
            if (bmpWidth == 0 || bmpHeight == 0)
            {
                errorMessage = "The image cannot be rendered due to incorrect size";
                return;
            }

            ImageMetafilePositionSize.Instance.AddImage(dataImage, bmpWidth, bmpHeight, x, y, width, height);
            using var picture = CreatePictureByColorMode(bmpWidth, bmpHeight, colorMode, out errorMessage);
            if (!String.IsNullOrEmpty(errorMessage))
            {
                return;
            }

            // Two passes: the mask is ANDed in first, then the picture is ORed in. CreateMask has
            // set the picture's non-opaque pixels to black, so those pixels keep the destination
            // and opaque pixels replace it.
            if (Transparent)
            {
                using var mask = CreateMask(picture);
                var hdc1 = WinApi.CreateCompatibleDC(handle);
                var hbitmap1 = picture.GetHbitmap();
                var hOld1 = WinApi.SelectObject(hdc1, hbitmap1);
                var hdc2 = WinApi.CreateCompatibleDC(handle);
                var hbitmap2 = mask.GetHbitmap();
                var hOld2 = WinApi.SelectObject(hdc2, hbitmap2);
                WinApi.StretchBlt(handle, x, y, width, height, hdc2, 0, 0, mask.Width, mask.Height, WinApi.TernaryRasterOperations.SRCAND); // mask
                WinApi.StretchBlt(handle, x, y, width, height, hdc1, 0, 0, picture.Width, picture.Height, WinApi.TernaryRasterOperations.SRCPAINT); // real image
                // Each bitmap is selected back out before it and its DC are deleted, because GDI
                // does not free an object still selected into a DC.
                WinApi.SelectObject(hdc2, hOld2);
                WinApi.DeleteObject(hbitmap2);
                WinApi.DeleteDC(hdc2);
                WinApi.SelectObject(hdc1, hOld1);
                WinApi.DeleteObject(hbitmap1);
                WinApi.DeleteDC(hdc1);
            }
            else
            {
                var hdcSrc = WinApi.CreateCompatibleDC(handle);
                var hBitMapSrc = picture.GetHbitmap();
                var hOldBitMap = WinApi.SelectObject(hdcSrc, hBitMapSrc);
                WinApi.StretchBlt(handle, x, y, width, height, hdcSrc, 0, 0, picture.Width, picture.Height, WinApi.TernaryRasterOperations.SRCCOPY);

                WinApi.SelectObject(hdcSrc, hOldBitMap);
                WinApi.DeleteObject(hBitMapSrc);
                WinApi.DeleteDC(hdcSrc);
            }
        }

        /// <summary>
        /// Writes a 24-bit BMP preview on a white background, scaled by MaxSizeForBitmap; nothing
        /// is written when the image is not loaded.
        /// </summary>
        public void SaveBmpToStream(Stream buffer)
        {
            if (!IsLoaded)
            {
                return;
            }

            var size = MaxSizeForBitmap();
            using var preview = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            using var g = Graphics.FromImage(preview);
            g.FillRectangle(Brushes.White, 0, 0, size.Width, size.Height);
            Draw(g, 0, 0, size.Width, size.Height, out _);
            preview.Save(buffer, ImageFormat.Bmp);
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Copies the raw source bytes unchanged, including the trailing orientation byte of
        /// enhanced metafiles, and restores the stream position afterwards.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            using var output = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            long initialPosition = RawData.Position;
            RawData.Position = 0;
            RawData.CopyTo(output);
            RawData.Position = initialPosition;
        }

        /// <summary>
        /// The rotation is relative to the current orientation; Rot0 returns this image's own id
        /// without creating a new image.
        /// </summary>
        public ImageId RotateImage(TRotationBy90 rotation, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (rotation == TRotationBy90.Rot0)
            {
                return ImageId;
            }
            
            return RotateInternal(rotation, out errorMessage);
        }

        /// <summary>
        /// Keeps the size if it fits 1024x768; otherwise both sides are divided by the larger
        /// overflow ratio and rounded with RoundStd. For example, 2048x1024 gives ratio max(2,
        /// 1.33) = 2 and a size of 1024x512.
        /// </summary>
        protected Size MaxSizeForBitmap()
        {
            int width = Width;
            int height = Height;
            if (width > 1024 || height > 768)
            {
                double ratio = Math.Max((double)width / 1024, (double)height / 768);
                width = (int)(width / ratio).RoundStd();
                height = (int)(height / ratio).RoundStd();
            }
            return new Size { Width = width, Height = height };
        }

        /// <summary>
        /// Builds an 8-bit mask of the same size and, as a side effect, rewrites src. Every pixel
        /// with alpha below 255, including partly transparent ones, becomes opaque black in src and
        /// 255 in the mask. Opaque pixels are left as they are, with mask value 0 from the zeroed
        /// buffer.
        /// </summary>
        private static Bitmap CreateMask(Bitmap src)
        {
            var dest = new Bitmap(src.Width, src.Height, PixelFormat.Format8bppIndexed); // 0 is black (AND), 1 is white (PAINT)
            var srcData = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            var destData = dest.LockBits(new Rectangle(0, 0, dest.Width, dest.Height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            try
            {
                var srcLength = srcData.Stride * srcData.Height;
                var destLength = destData.Stride * destData.Height;
                var srcBuffer = new byte[srcLength];
                var destBuffer = new byte[destLength];
                System.Runtime.InteropServices.Marshal.Copy(srcData.Scan0, srcBuffer, 0, srcLength);
                for (int y = 0; y < src.Height; y++)
                {
                    for (int x = 0; x < src.Width; x++)
                    {
                        // Offsets use each bitmap's own stride, which can include row padding; the
                        // source has 4 bytes per pixel and the mask 1.
                        int p = y * srcData.Stride + x * 4;
                        int pm = y * destData.Stride + x;
                        if (srcBuffer[p + 3] != 255) // use black area on mask for transparent
                        {
                            srcBuffer[p] = 0; // first byte (i.e. blue)
                            srcBuffer[p + 1] = 0;
                            srcBuffer[p + 2] = 0;
                            srcBuffer[p + 3] = 255; // 4-th byte of data - opacity
                            destBuffer[pm] = 255; // white - do not draw background
                        }
                    }
                }

                System.Runtime.InteropServices.Marshal.Copy(destBuffer, 0, destData.Scan0, destLength);
                // Writing srcBuffer back is what turns the picture's transparent pixels black for
                // the SRCPAINT pass.
                System.Runtime.InteropServices.Marshal.Copy(srcBuffer, 0, srcData.Scan0, srcLength);
            }
            finally
            {
                // Unlocking runs even if copying throws, so both bitmaps can still be disposed.
                dest.UnlockBits(destData);
                src.UnlockBits(srcData);
            }
            
            return dest;
        }

        /// <summary>
        /// Renders at width x height into a transparent 32-bit ARGB bitmap through a color matrix
        /// chosen by colorMode; other modes leave the attributes empty, so colors pass through
        /// unchanged. The caller owns the returned bitmap and disposes of it even when errorMessage
        /// is set.
        /// </summary>
        private Bitmap CreatePictureByColorMode(int width, int height, TPaintColorMode colorMode, out string errorMessage)
        {
            // it is needed to draw successfully on Windows 7 printer
            // it should be 32bppARGB to draw contours of GIF images
            var picture = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            using (var gpt = Graphics.FromImage(picture))
            {
                using var attr = new ImageAttributes();
                switch (colorMode)
                {
                    case TPaintColorMode.Grayscale:
                        // Each output channel becomes 0.3R + 0.59G + 0.11B, so pure red turns into
                        // a gray of 0.3.
                        attr.SetColorMatrix(new ColorMatrix(new[]
                        {
                            new[] {0.3f, 0.3f, 0.3f, 0, 0},
                            new[] {0.59f, 0.59f, 0.59f, 0, 0},
                            new[] {0.11f, 0.11f, 0.11f, 0, 0},
                            new[] {0.0f, 0.0f, 0.0f, 1, 0},
                            new[] {0.0f, 0.0f, 0.0f, 0, 1}
                        }));
                        break;
                    case TPaintColorMode.BlackWhite:
                        // Each channel becomes 1.5(R+G+B) - 1, clamped to 0..1. A pixel with R+G+B
                        // at or below 2/3 goes black and one at or above 4/3 goes white: gray 0.2
                        // gives -0.1, black; gray 0.5 gives 1.25, white.
                        attr.SetColorMatrix(new ColorMatrix(new[]
                        {
                            new[] {1.5f, 1.5f, 1.5f, 0, 0},
                            new[] {1.5f, 1.5f, 1.5f, 0, 0},
                            new[] {1.5f, 1.5f, 1.5f, 0, 0},
                            new[] {0.0f, 0.0f, 0.0f, 1, 0},
                            new[] {-1f, -1f, -1f, 0, 1}
                        }));
                        break;
                }

                gpt.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // Clearing to transparent leaves undrawn areas at alpha 0, which CreateMask later
                // treats as background.
                gpt.Clear(Color.Transparent);
                Draw(gpt, width, height, attr, out errorMessage);
            }

            return picture;
        }

        private void SetOccupiedMemory(long occupiedMemory)
        {
            OccupiedMemory = occupiedMemory;
        }
    }
}
