// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.NumericUpDown: a decimal editor.
using System.Windows;
using System.Windows.Controls;
using Melnotro.Controls.Wpf.Editors;

namespace Melnotro.Controls.Wpf
{
    public class NumericUpDown : Control, IEditor
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(decimal), typeof(NumericUpDown), new PropertyMetadata(0m));

        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }
}
