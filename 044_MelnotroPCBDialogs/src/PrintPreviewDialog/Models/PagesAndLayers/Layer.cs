/*
 * Plain mutable data for one layer: an identifier, a name, four independent kind flags and three
 * separate colors. Nothing keeps the flags exclusive or the colors related.
 */
using System.Windows.Media;
using Basic;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers
{
    public class Layer
    {
        public TV7_Layer LayerId { get; set; }

        public string Name { get; set; }

        public bool IsElectricalLayer { get; set; }

        public bool IsDielectricLayer { get; set; }

        public bool IsSolderMaskLayer { get; set; }

        public bool IsPasteMaskLayer { get; set; }

        public Color FullColor { get; set; }

        public Color MonochromeColor { get; set; }

        public Color GrayColor { get; set; }
    }
}
