/*
 * Modal dialog whose OK and Cancel buttons set DialogResult to true or false and then close the
 * window, so the code that showed it can tell which button was pressed.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Controls.Wpf;

namespace PDNAnalyzer.WPF.Dialogs
{
    public partial class ChooseBoardFileDialog : Melnotro.Controls.Wpf.Window
    {
        public ChooseBoardFileDialog()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
