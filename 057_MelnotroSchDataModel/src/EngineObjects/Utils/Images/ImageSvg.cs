/*
 * Wraps an SVG stream as an image. The constructor parses it into an SvgDocument, and the size
 * properties read its rounded dimensions. Both Draw overloads render to a fresh 32-bit ARGB bitmap
 * through Render before drawing it, and report failures through errorMessage instead of throwing.
 * Saving copies the raw bytes untouched. Rotation never changes this instance: RotateInternal
 * rebuilds a turned SVG from the raw data and asks the image cache for a new image, returning its
 * id.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.ImageCache;
using Rt_Schematic;
using Svg;
using Svg.Transforms;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.Images
{
    /// <summary>
    /// An SVG picture, read and drawn through the Svg library. A rotation is written into the SVG
    /// itself, as a transform around its content, so the rotated picture stays a vector one.
    /// </summary>
    public class ImageSvg : ImageBase
    {
        private readonly SvgDocument document;

        public override string GraphicClass => "TSVGImage";

        public override bool IsLoaded => document != null;

        public override int Width => IsLoaded ? (int)Math.Round(document.GetDimensions().Width) : 0;

        public override int Height => IsLoaded ? (int)Math.Round(document.GetDimensions().Height) : 0;

        public ImageSvg(ImageId imageId, Stream rawData, TRotationBy90 orientation) : base(imageId, rawData, orientation)
        {
            // Rewinds so parsing starts at the first byte, whatever position the stream was left
            // at.
            rawData.Position = 0;
            document = SvgDocument.Open<SvgDocument>(rawData);
            Transparent = true;
        }

        /// <summary>
        /// Leaves the stream wherever parsing stopped; any exception during parsing reads as an
        /// invalid stream.
        /// </summary>
        public static bool IsValidImageStream(Stream stream)
        {
            try
            {
                stream.Position = 0;
                return SvgDocument.Open<SvgDocument>(stream) != null;
            }
            catch
            {
                return false;
            }
        }

        public override void Draw(Graphics g, int x, int y, int width, int height, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // The bitmap is disposed once drawn; any failure in rendering or drawing lands in
                // errorMessage, which stays empty on success.
                using var picture = Render(width, height);
                g.DrawImage(picture, new Rectangle(x, y, width, height));
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
            }
        }

        protected override void Draw(Graphics g, int width, int height, ImageAttributes imageAttributes, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                using var picture = Render(width, height);
                // Draws the whole rendered area through imageAttributes, which can change the
                // pixels' colours as they are drawn.
                g.DrawImage(picture, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel, imageAttributes);
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
            }
        }

        /// <summary>
        /// Draws the whole picture stretched to the given size onto a transparent bitmap.
        /// </summary>
        private Bitmap Render(int width, int height)
        {
            var picture = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            SizeF size = document.GetDimensions();
            using (var renderer = SvgRenderer.FromImage(picture))
            {
                renderer.SetBoundable(new GenericBoundable(0, 0, width, height));
                // Each axis is scaled on its own, so the picture is stretched to fill the box: an
                // SVG of 50 by 25 drawn at 100 by 100 is scaled by 2 across and by 4 down.
                renderer.ScaleTransform(width / size.Width, height / size.Height);
                document.Draw(renderer);
            }
            return picture;
        }

        protected override void CalcMetafilePrintSize(ref int width, ref int height)
        {
            // Fits the picture inside the given box with its aspect ratio kept, since the larger
            // ratio sets the scale. A 200 by 100 picture in a 100 by 100 box gives a scale of 2
            // and a print size of 100 by 50.
            double scale = Math.Max((double)Width / width, (double)Height / height);
            width = (int)Math.Round(Width / scale);
            height = (int)Math.Round(Height / scale);
        }

        public override void SaveToStream(Stream buffer)
        {
            // Copies from the start of the stored bytes, so the saved output is the original SVG,
            // not a re-serialised one.
            RawData.Position = 0;
            RawData.CopyTo(buffer);
        }

        /// <summary>
        /// Turns the content left by the rotation inside a group, moves it back into the positive
        /// quarter and swaps the picture's sides for a quarter turn.
        /// </summary>
        protected override ImageId RotateInternal(TRotationBy90 rotation, out string errorMessage)
        {
            errorMessage = string.Empty;
            // There is nothing to rotate without a parsed document; the empty id tells the caller
            // that no image was made.
            if (!IsLoaded)
            {
                return ImageId.Empty;
            }
            try
            {
                RawData.Position = 0;
                // Parses a second copy from the raw bytes so the transforms never touch this
                // instance's own document.
                SvgDocument rotated = SvgDocument.Open<SvgDocument>(RawData);
                SizeF size = rotated.GetDimensions();
                // Without a viewBox, the content is taken to span from the origin over the
                // picture's own size.
                SvgViewBox viewBox = rotated.ViewBox.Equals(SvgViewBox.Empty)
                    ? new SvgViewBox(0, 0, size.Width, size.Height)
                    : rotated.ViewBox;
                float w = viewBox.Width;
                float h = viewBox.Height;
                bool quarterTurn = rotation == TRotationBy90.Rot90 || rotation == TRotationBy90.Rot270;

                var group = new SvgGroup { Transforms = new SvgTransformCollection() };
                // In an SVG transform list the last entry acts first, then the turn, then the
                // translate back into positive space. For Rot90 with w = 100 and h = 40, a point
                // (x, y) ends at (y, 100 - x), so the corner (100, 0) lands at (0, 0) and the
                // content fills 40 by 100.
                switch (rotation)
                {
                    case TRotationBy90.Rot90:
                        group.Transforms.Add(new SvgTranslate(0, w));
                        group.Transforms.Add(new SvgRotate(-90));
                        break;
                    case TRotationBy90.Rot180:
                        group.Transforms.Add(new SvgTranslate(w, h));
                        group.Transforms.Add(new SvgRotate(180));
                        break;
                    case TRotationBy90.Rot270:
                        // Rot270 maps (x, y) to (h - y, x), and Rot180 above maps it to (w - x, h
                        // - y); any other value adds no turn.
                        group.Transforms.Add(new SvgTranslate(h, 0));
                        group.Transforms.Add(new SvgRotate(90));
                        break;
                }
                // Added last so it acts first, putting the viewBox's top-left corner at the origin
                // before any turn.
                group.Transforms.Add(new SvgTranslate(-viewBox.MinX, -viewBox.MinY));
                // Iterates over a copy so that moving children out does not change the collection
                // being walked; every top-level element ends up inside the group.
                foreach (SvgElement child in rotated.Children.ToList())
                {
                    rotated.Children.Remove(child);
                    group.Children.Add(child);
                }
                rotated.Children.Add(group);

                // A quarter turn swaps the viewBox sides and the pixel width and height; other
                // turns keep them as they were.
                rotated.ViewBox = quarterTurn ? new SvgViewBox(0, 0, h, w) : new SvgViewBox(0, 0, w, h);
                rotated.Width = new SvgUnit(SvgUnitType.Pixel, quarterTurn ? size.Height : size.Width);
                rotated.Height = new SvgUnit(SvgUnitType.Pixel, quarterTurn ? size.Width : size.Height);

                using var buffer = new MemoryStream();
                rotated.Write(buffer);
                // The rewritten SVG goes through the image cache as a new image, with the
                // orientation combined through RotateLeft, and its id is returned; any exception
                // yields an empty id with the message set.
                return ImageCache.ImageCache.Instance.GetImage(buffer, GraphicClass, Orientation.RotateLeft(rotation), out errorMessage).ImageId;
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                return ImageId.Empty;
            }
        }
    }
}
