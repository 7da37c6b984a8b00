/*
 * Supplies the brushes and colours for constraint text from the host theme and the application
 * resources.
 */
using System.Windows.Media;
using DXP;
using Melnotro.Controls.Wpf.Helpers;
using Color = System.Windows.Media.Color;

namespace Melnotro.ConstraintsManager.UI.Utils
{
    public class ThemeUIHelper
    {
        private static Brush constraintSetForeground;
        /// <summary>
        /// Built on first read and then cached, so later theme changes do not update it. The other
        /// members look up their resource on every read.
        /// </summary>
        public static Brush ConstraintSetForeground => constraintSetForeground ?? (constraintSetForeground = GetBrushForeground());

        /// <summary>The theme's brushes and colours of cell text, by the key each has in the theme.</summary>
        public static Brush TextBrush => ResourceHelper.GetSolidBrushByKey(nameof(TextBrush));

        public static Brush ErrorBrush => ResourceHelper.GetSolidBrushByKey(nameof(ErrorBrush));

        public static Brush WarningBrush => ResourceHelper.GetSolidBrushByKey(nameof(WarningBrush));

        public static Color TextDisabledColor => ResourceHelper.GetResourceByKey<Color>(nameof(TextDisabledColor));

        private static Brush GetBrushForeground()
        {
            // Uses the theme's element colour when the host defines one, otherwise a fixed green.
            if (DxpThemeManager.GetElementColor("ConstraintManagerColors", "ConstraintSetForeground", out var color))
            {
                return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            }

            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#66C562"));
        }
    }
}
