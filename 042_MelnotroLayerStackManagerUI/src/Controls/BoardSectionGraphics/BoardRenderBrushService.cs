/*
 * Fixed WPF brushes shared by the board section renders, one per meaning: selection, error,
 * warning and outline, with a nested set for layer kinds. They are WPF's predefined brushes, which
 * are frozen and so can be shared between controls.
 */
using System.Windows.Media;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// The brushes of the board render.
    /// </summary>
    public static class BoardRenderBrushService
    {
        public static Brush SelectionBrush { get; } = Brushes.DodgerBlue;

        public static Brush ErrorBrush { get; } = Brushes.Red;

        public static Brush WarningBrush { get; } = Brushes.Orange;

        public static Brush OutlineBrush { get; } = Brushes.Gray;

        public static class LayerStack
        {
            public static Brush LayerStackPlacementBrush { get; } = Brushes.LightSkyBlue;

            public static Brush CopperBrush { get; } = Brushes.Goldenrod;

            public static Brush DielectricBrush { get; } = Brushes.DarkSeaGreen;

            /// <summary>
            /// Transparent, so air gap rows show what lies behind them.
            /// </summary>
            public static Brush AirGapBrush { get; } = Brushes.Transparent;
        }
    }
}
