// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.LineThickness: one entry of the thickness picker.
namespace Melnotro.Controls.Wpf
{
    public class LineThickness
    {
        public string Name { get; set; }
        public double Thickness { get; set; }
        public int Id { get; set; }
    }
}
