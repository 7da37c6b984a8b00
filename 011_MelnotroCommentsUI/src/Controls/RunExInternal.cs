using System.Windows;
using System.Windows.Documents;

namespace Melnotro.Comments.UI.Controls
{
    /// <summary>
    /// A run of comment text that a style can highlight, as for a mention.
    /// </summary>
    public class RunExInternal : Run
    {
        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register(nameof(IsHighlighted), typeof(bool), typeof(RunExInternal));

        public bool IsHighlighted
        {
            get => (bool)GetValue(IsHighlightedProperty);
            set => SetValue(IsHighlightedProperty, value);
        }
    }
}
