// Stand-in for the host control library's Melnotro.Controls.Wpf.DoubleStyles (how a double is shown in a text box).
namespace Melnotro.Controls.Wpf
{
    public enum DoubleStyles
    {
        Normal,
        NumericUpDown,
        TextBox,
        Rounded
    }
}
