/*
 * Hands this view to a ResultTabViewModel whenever one becomes the data context, through SetView.
 * It also lets Return commit a text box edit, pushing the typed text to the bound source right
 * away instead of waiting for the binding's normal update trigger.
 */
using PDNAnalyzer.WPF.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using UserControl = System.Windows.Controls.UserControl;

namespace PDNAnalyzer.WPF.ResultTab
{
    public partial class ResultTab : UserControl
    {
        public ResultTab()
        {
            InitializeComponent();
            DataContextChanged += ResultTab_DataContextChanged;
        }

        void ResultTab_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ResultTabViewModel viewModel = e.NewValue as ResultTabViewModel;
            if (viewModel != null)
            {
                viewModel.SetView(this);
            }
        }

        private void TextBox_KeyEnterUpdate(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox txtBox = (TextBox) sender;
                DependencyProperty prop = TextBox.TextProperty;
                
                // A text box with no binding on Text gives null here, so Return then does nothing.
                BindingExpression binding = BindingOperations.GetBindingExpression(txtBox, prop);
                if (binding != null)
                {
                    binding.UpdateSource();

                }
            }
        }
    }
}
