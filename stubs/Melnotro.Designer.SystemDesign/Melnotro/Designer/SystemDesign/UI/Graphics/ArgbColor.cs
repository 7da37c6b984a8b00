// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Graphics.ArgbColor: a colour of the editor's styles, taken from a WPF colour.
namespace Melnotro.Designer.SystemDesign.UI.Graphics
{
    public struct ArgbColor
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static implicit operator ArgbColor(System.Windows.Media.Color color) => new ArgbColor { A = color.A, R = color.R, G = color.G, B = color.B };
    }
}
