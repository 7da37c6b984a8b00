/*
 * A WPF Decorator view that, after a text change, moves the editor's caret to the end once the
 * view model flags an inserted special string.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    public partial class TextFrameView : Decorator
    {
        public TextFrameView()
        {
            InitializeComponent();
        }

        private void TextPropertyEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // A DataContext of any other type, or null, leaves the caret where it is.
            if (!(DataContext is ViewModels.TextFrameViewModel vm))
                return;
            
            // Ordinary typing keeps the caret at the user's position; only a flagged change moves
            // it.
            if (!vm.SpecialStringAdded)
                return;
            //capture the switch to move the cursor to the end..
            TextPropertyEditor.Select(TextPropertyEditor.Text.Length,0);
            // Clearing the flag limits the jump to one change; for example, text of length 12 puts
            // the caret at 12 just this once.
            vm.SpecialStringAdded = false;

        }
    }
}
