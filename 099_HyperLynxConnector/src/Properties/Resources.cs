using System.Drawing;

namespace HyperLynxConnector.Properties
{
    /// <summary>
    /// The logos the panel shows on a light theme. The pictures are not in the tree: each is the name drawn in black
    /// on a clear image of the logo's size.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Hyperlynx_white => Logo("HyperLynx");

        internal static Bitmap Calledex_white => Logo("Calledex");

        private static Bitmap Logo(string name)
        {
            var bitmap = new Bitmap(100, 35);
            using (var graphics = Graphics.FromImage(bitmap))
                graphics.DrawString(name, SystemFonts.DefaultFont, Brushes.Black, 0, 10);
            return bitmap;
        }
    }
}
