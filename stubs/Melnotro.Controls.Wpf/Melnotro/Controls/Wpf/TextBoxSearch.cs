// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.TextBoxSearch: the plain WPF TextBox.
namespace Melnotro.Controls.Wpf
{
    public class TextBoxSearch : System.Windows.Controls.TextBox
    {
        public static readonly System.Windows.DependencyProperty DataBoundControlProperty = System.Windows.DependencyProperty.Register(
            "DataBoundControl", typeof(object), typeof(TextBoxSearch));

        /// <summary>The control whose rows the search text filters, by the properties named in DataBoundPropertyNames.</summary>
        public object DataBoundControl
        {
            get { return GetValue(DataBoundControlProperty); }
            set { SetValue(DataBoundControlProperty, value); }
        }

        public string DataBoundPropertyNames { get; set; }

        public SearchMode SearchMode { get; set; }

        public bool IsThemed { get; set; }
    }
}
