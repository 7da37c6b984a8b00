/*
 * Converts a WPF colour to a System.Drawing colour, copying alpha, red, green and blue unchanged.
 */
namespace LibraryMigrator.Server.Utils
{
    public static class UIUtils
    {
        public static System.Drawing.Color ConvertColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
