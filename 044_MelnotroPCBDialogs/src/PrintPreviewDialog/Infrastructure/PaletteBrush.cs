using System.Collections.Generic;
using System.Windows.Media;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// One grayscale palette: its main brush, its grayscale brush and its shade brushes.
    /// </summary>
    public class PaletteBrush
    {
        public SolidColorBrush MainBrush { get; set; }

        public SolidColorBrush GrayscaleBrush { get; set; }

        public List<Brush> Brushes { get; set; }
    }
}
