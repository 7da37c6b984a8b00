/*
 * Extends the DevExpress table view so that Ctrl+Up and Ctrl+Down run the commands bound to those
 * keys in the view's own input bindings, before the grid's default key handling sees them. The
 * commands are captured once the view has loaded, and Ctrl+Shift+V is left to pass through
 * unhandled.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using SchLibGenerationTool.Common;

namespace SchLibGenerationTool.WpfView.Controls
{
    public class TableViewEx : TableView
    {
        ICommand ctrlUpCommand;
        ICommand ctrlDownCommand;

        public TableViewEx()
        {
            // Bindings are read on Loaded, after the markup has added them; until then both
            // command fields are null.
            Loaded += (s, e) => InitCtrlUpDownCommands();
        }

        void InitCtrlUpDownCommands()
        {
            foreach (var o in InputBindings)
            {
                var ib = o as KeyBinding;
                if (ib == null || ib.Modifiers != ModifierKeys.Control)
                    continue;

                switch (ib.Key)
                {
                    case Key.Up:
                        ctrlUpCommand = ib.Command;
                        break;
                    case Key.Down:
                        ctrlDownCommand = ib.Command;
                        break;
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var ctrl = e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control);
            var shift = e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift);

            // Returning without calling the base handler skips the grid's own handling of this key
            // combination.
            if (e.Key == Key.V && shift && ctrl) // shift ctrl v
                return; // dont do anything here. it falls through to the window

            // The key is marked handled only when TryExecute reports success; otherwise the base
            // grid handling runs.
            if (e.Key == Key.Up && ctrl && ctrlUpCommand.TryExecute())
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Down && ctrl && ctrlDownCommand.TryExecute())
            {
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }
    }
}
