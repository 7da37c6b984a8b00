/*
 * Positions and styles WinForms controls against their parent and shapes controls to the outline
 * of a bitmap. CreateControlRegion sizes the control to the bitmap, sets it as background and
 * clips the control's Region to a path from CalculateControlGraphicsPath, which leaves out every
 * pixel matching the top-left color. The centering and bottom-margin helpers read Parent sizes, so
 * the control must already sit in a parent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PDNAnalyzer.Common
{
    internal class ControlUtils
    {
        public static void MakeLabelInCenterWidth(Label label)
        {
            // Integer division centers the label: a 100-wide label in a 300-wide parent gets X =
            // 100. Unlike the height variant, this also sets a transparent background and the
            // shared default font.
            label.Location = new Point((label.Parent.Width - label.Width) / 2, label.Location.Y);
            label.BackColor = Color.Transparent;
            label.Font = GraphicConstants.DefaultFont;
        }

        public static void MakeLabelInCenterHeight(Label label)
        {
            label.Location = new Point(label.Location.X, (label.Parent.Height - label.Height) / 2);
        }

        public static void MakeControlBottomMargin(Control control, int margin)
        {
            // Measured from the parent's height: a 20-high control with margin 5 in a 200-high
            // parent gets Top = 175.
            control.Top = control.Parent.Height - control.Height - margin;
        }

        public static void MakeControlLeftMargin(Control control, int margin)
        {
            control.Left = margin;
        }

        public static Rectangle GetControlRectangle(Control control)
        {
            return new Rectangle(control.Location.X, control.Location.Y, control.Width, control.Height);
        }

        public static void SetControlStatus(Control control, ControlStatus status)
        {
            // All three colors are transparent, so the states differ only in Enabled and cursor; a
            // value outside the three cases leaves the control untouched.
            Color undefinedColor = Color.Transparent;
            Color disabledColor = Color.Transparent;
            Color definedColor = Color.Transparent;

            switch (status)
            {
                case ControlStatus.Undefined:
                    control.Enabled = true;
                    control.BackColor = undefinedColor;
                    control.Cursor = Cursors.Hand;
                    break;
                case ControlStatus.Disabled:
                    control.Enabled = false;
                    control.BackColor = disabledColor;
                    control.Cursor = Cursors.No;
                    break;
                case ControlStatus.Defined:
                    control.Enabled = true;
                    control.BackColor = definedColor;
                    control.Cursor = Cursors.Hand;
                    break;
            }
        }

        public static void CreateControlRegion(Control control, Bitmap bitmap)
        {
            // A null control or bitmap returns with no change. The size is taken from the bitmap
            // first; forms then grow by 15 by 35 pixels and lose their border.
            if (control == null || bitmap == null)
                return;

            control.Width = bitmap.Width;
            control.Height = bitmap.Height;

            if (control is Form)
            {
                var form = (Form)control;
                form.Width += 15;
                form.Height += 35;
                form.FormBorderStyle = FormBorderStyle.None;
                form.BackgroundImage = bitmap;

                var graphicsPath = CalculateControlGraphicsPath(bitmap);
                form.Region = new Region(graphicsPath);
            }
            else if (control is Button)
            {
                var button = (Button)control;
                button.FlatStyle = FlatStyle.Flat;
                button.FlatAppearance.BorderSize = 0;
                button.Text = "";
                button.Cursor = Cursors.Hand;
                button.BackgroundImage = bitmap;

                var graphicsPath = CalculateControlGraphicsPath(bitmap);
                button.Region = new Region(graphicsPath);
            }
            else if (control is UserControl)
            {
                ((UserControl)control).BorderStyle = BorderStyle.None;
                control.BackgroundImage = bitmap;

                var graphicsPath = CalculateControlGraphicsPath(bitmap);
                control.Region = new Region(graphicsPath);
            }
            else
            {
                control.BackgroundImage = bitmap;

                var graphicsPath = CalculateControlGraphicsPath(bitmap);
                control.Region = new Region(graphicsPath);
            }
        }

        // Build the control's outline from the pixels of its image that differ from the top-left color.
        private static System.Drawing.Drawing2D.GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
        {
            var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            // The top-left pixel is the color key, so the image's background must reach that
            // corner, or whatever color sits there is the one cut away.
            Color colorKey = bitmap.GetPixel(0, 0);

            int start = 0;
            for (int y = 0; y < bitmap.Height; ++y)
            {
                start = 0;
                // Each horizontal run of non-key pixels in a row becomes a one-pixel-high
                // rectangle: a row K A A K B gives x 1 width 2 and x 4 width 1.
                for (int x = 0; x < bitmap.Width; ++x)
                {
                    if (bitmap.GetPixel(x, y) != colorKey)
                    {
                        start = x;

                        int end = x;
                        // Scan to the end of the run of non-transparent pixels.
                        for (end = start; end < bitmap.Width; ++end)
                        {
                            if (bitmap.GetPixel(end, y) == colorKey) break;
                        }

                        // add the run as a one-pixel-high rectangle.
                        graphicsPath.AddRectangle(new Rectangle(start, y, end - start, 1));
                        // Setting x to end skips the run; the loop's ++x then steps past the key
                        // pixel that ended it, which adds nothing since that pixel is excluded
                        // anyway.
                        x = end;
                    }
                }
            }

            return graphicsPath;
        }
    }
}
