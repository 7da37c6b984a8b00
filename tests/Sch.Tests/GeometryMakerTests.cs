/*
 * Checks that geometry recorded into a GeometryItemsGroup through a GeometryGroupContext replays
 * onto a GDI device context, by sampling pixels of the bitmap afterwards. Paint is the shared path
 * from a recorded group to pixels. The second test shows that a clip pushed while recording stays
 * attached to the items drawn under it.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.GeometryMaker.GeometryItem;
using SharpDX.Mathematics.Interop;
using Xunit;

namespace Sch.Tests
{
    public class GeometryMakerTests
    {
        /// <summary>
        /// Draws the group at scale 1 over a white 100 by 100 bitmap through the bitmap's HDC, and
        /// releases the HDC only after GdiGraphics is disposed and before the bitmap is read.
        /// </summary>
        private static Bitmap Paint(GeometryItemsGroup group)
        {
            var bitmap = new Bitmap(100, 100);
            using (var image = Graphics.FromImage(bitmap))
            {
                image.Clear(Color.White);
                var dc = image.GetHdc();
                using (var graphics = new GdiGraphics(dc))
                    group.Draw(graphics, new RawRectangleF(0, 0, 100, 100), 1);
                image.ReleaseHdc(dc);
            }
            return bitmap;
        }

        [Fact]
        public void RecordedWireAndRectangleAreDrawnOntoAGdiBitmap()
        {
            var group = new GeometryItemsGroup("sheet");
            var context = new GeometryGroupContext(group, new StackTransform());
            context.DrawLine(new PenInfo(Color.Red, 3, DashStyleInfo.Solid, 1), 10, 10, 90, 10);
            context.DrawRectangle(new PenInfo(Color.Blue, 3, DashStyleInfo.Solid, 1), 20, 30, 80, 70);
            // A polyline with a single point records no item, which is why the group holds two.
            context.DrawLines(new PenInfo(Color.Red, 3, DashStyleInfo.Solid, 1), new[] { new System.Windows.Point(5, 5) });

            Assert.Equal(2, group.Items.Count);
            using (var bitmap = Paint(group))
            {
                // The samples hit the red line at y 10, the blue left edge at x 20, the blue
                // bottom edge at y 70 and the unfilled white interior.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 10).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(20, 50).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(50, 70).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(50, 50).ToArgb());
            }
        }

        [Fact]
        public void ItemsKeepTheClipInEffectWhenTheyWereRecorded()
        {
            var group = new GeometryItemsGroup();
            var context = new GeometryGroupContext(group, new StackTransform());
            // The clip spans x 0 to 50 and is popped when the using block ends. Only the first
            // line is cut off at x 50, so the line at y 60 still reaches x 70.
            using (context.PushClip(0, 0, 50, 100))
                context.DrawLine(new PenInfo(Color.Red, 3, DashStyleInfo.Solid, 1), 10, 20, 90, 20);
            context.DrawLine(new PenInfo(Color.Red, 3, DashStyleInfo.Solid, 1), 10, 60, 90, 60);

            using (var bitmap = Paint(group))
            {
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 20).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(70, 20).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(70, 60).ToArgb());
            }
        }
    }
}
