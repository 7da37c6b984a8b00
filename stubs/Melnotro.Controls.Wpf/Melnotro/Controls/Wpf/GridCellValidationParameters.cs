// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.GridCellValidationParameters: a grid cell's new value, which a validation command may refuse.
namespace Melnotro.Controls.Wpf
{
    public class GridCellValidationParameters
    {
        public object Value { get; set; }

        public bool IsValid { get; set; } = true;

        public object ErrorContent { get; set; }
    }
}
