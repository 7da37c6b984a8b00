// Stand-in for DevExpress.Xpf.Editors.TextEdit: a text editor whose undo command a subclass may turn off.
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : BaseEdit
    {
        public TextEdit()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, null, CanUndo));
        }

        protected virtual void CanUndo(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
    }
}
