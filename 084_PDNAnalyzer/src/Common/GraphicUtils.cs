/*
 * Small drawing helpers: packing float RGB into an opaque 32-bit ARGB value, finding named anchor
 * points on a rectangle, and drawing text green or red depending on whether a pass criterion
 * holds, using colors from GraphicConstants.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PDNAnalyzer.Common
{
    internal class GraphicUtils
    {
        public static uint ToUIntColor(float r, float g, float b)
        {
            // Each channel in 0..1 is scaled to 0..255, truncated and masked to one byte, with
            // alpha fixed at 0xFF: r = 1, g = 0.5, b = 0 gives 255, 127, 0, that is 0xFFFF7F00.
            return (uint)(0xFF000000 |
                (((uint)(r * 255)) & 0xFF) << 16 |
                (((uint)(g * 255)) & 0xFF) << 8 |
                ((uint)(b * 255)) & 0xFF);
        }

        public static Point GetRectPoint(Rectangle rect, RectPoint rectPoint)
        {
            // Starts at the top-left corner and adds half or full width and height per case; any
            // value without a case returns the corner itself. For a rectangle at 10,20 of size 7
            // by 5, MiddleCenter gives 13,22 because halves are truncated.
            Point result = new Point(rect.Left, rect.Top);

            switch (rectPoint)
            {
                case (RectPoint.MiddleCenter):
                    {
                        result.X += rect.Width / 2;
                        result.Y += rect.Height / 2;
                        break;
                    }
                case (RectPoint.MiddleLeft):
                    {
                        result.Y += rect.Height / 2;
                        break;
                    }
                case (RectPoint.TopCenter):
                    {
                        result.X += rect.Width / 2;
                        break;
                    }
                case (RectPoint.TopRight):
                    {
                        result.X += rect.Width;
                        break;
                    }
                case (RectPoint.BottomCenter):
                    {
                        result.X += rect.Width / 2;
                        result.Y += rect.Height;
                        break;
                    }
                case (RectPoint.BottomLeft):
                    {
                        result.Y += rect.Height;
                        break;
                    }
                case (RectPoint.BottomRight):
                    {
                        result.X += rect.Width;
                        result.Y += rect.Height;
                        break;
                    }
                case (RectPoint.MiddleRight):
                    {
                        result.X += rect.Width;
                        result.Y += rect.Height / 2;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return result;
        }

        public static void DrawText(Graphics g, RectangleF rect, string text, bool isPassCriteria, Font font)
        {
            // copy (and convert) from RectangleF to Rectangle.
            Rectangle textRectangle = new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);

            // Only each pen's color reaches TextRenderer, so the pen widths have no effect here;
            // the float rectangle is truncated to integers first.
            if (!isPassCriteria)
            {
                using (var rectanglePen = new Pen(GraphicConstants.ErrorColor, GraphicConstants.ErrorPenWidth))
                {
                    TextRenderer.DrawText(g, text, font, textRectangle, rectanglePen.Color);
                }
            }
            else
            {
                using (var rectanglePen = new Pen(GraphicConstants.CorrectColor, GraphicConstants.CorrectPenWidth))
                {
                    TextRenderer.DrawText(g, text, font, textRectangle, rectanglePen.Color);
                }
            }
        }
    }
}
