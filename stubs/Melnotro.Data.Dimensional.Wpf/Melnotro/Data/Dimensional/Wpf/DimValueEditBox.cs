// Stand-in for the host's Melnotro.Data.Dimensional.Wpf.DimValueEditBox: the text box that edits a dimensional value.
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Data.Dimensional.Wpf
{
    public class DimValueEditBox : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(DimValue?), typeof(DimValueEditBox),
                new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });

        public DimValue? Value
        {
            get => (DimValue?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Text { get; set; }

        public DimPreferences DimPreferences { get; set; }
    }
}
