/*
 * Customizes the navigator's path editor: focus and mouse handlers assign the editor's full text
 * to its selection once per focus, and a preview handler takes over Copy and Cut on the inner text
 * box, then runs the view model's CopyCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Wpf.ViewModels;
using TextBox = Melnotro.Controls.Wpf.TextBox;

namespace VaultExplorer.Wpf.Views
{
	public partial class NavigatorView : UserControl
	{
		TextBox editBox;
		/// <summary>
		/// Set once the text has been assigned during the current focus; LostFocus clears it.
		/// </summary>
		private bool alreadyFocused;

		public NavigatorView()
		{
			InitializeComponent();

			PathHistoryEditor.GotFocus += (s, e) => 
			{
				var textbox = EditableTextBox;
				if (textbox != null)
				{
					// Only focus gained with no mouse button pressed, such as by keyboard, is
					// handled here; mouse focus is left to MouseUp.
					if (!(Mouse.LeftButton == MouseButtonState.Pressed || Mouse.RightButton == MouseButtonState.Pressed))
					{
						textbox.SelectedText = textbox.Text;
						alreadyFocused = true;
					}
				}
			};
			PathHistoryEditor.MouseUp += (s, e) =>
			{
				var textbox = EditableTextBox;
				// An existing selection, for example one made by dragging, is left alone.
				if (!alreadyFocused && textbox != null && string.IsNullOrEmpty(textbox.SelectedText))
				{
					alreadyFocused = true;
					textbox.SelectedText = textbox.Text;
				}
			};
			PathHistoryEditor.LostFocus += (s, e) => alreadyFocused = false;

			Loaded += (s, e) =>
			{
				TextBox textbox = EditableTextBox;
				if (textbox == null)
					return;
				CommandManager.AddPreviewExecutedHandler(textbox, OnEditingTextCopied);
			};
		}

		TextBox EditableTextBox
		{
			get
			{
				// Looked up once from the editor's template and cached in editBox.
				if (editBox == null)
					editBox = (TextBox)PathHistoryEditor.Template.FindName("PART_EditableTextBox", PathHistoryEditor);
				return editBox;
			}
		}

		private void OnEditingTextCopied(object sender, ExecutedRoutedEventArgs e)
		{
			// Copy puts the editor's whole text on the clipboard, not only the selection; commands
			// other than Copy and Cut pass through unhandled.
			if (e.Command == ApplicationCommands.Copy)
			{
				// don't do the default operation ourselves
				e.Handled = true;
				// copy the latest text in the editor to the clipboard
				Clipboard.SetDataObject(EditableTextBox.Text, true);
			}
			else if (e.Command == ApplicationCommands.Cut)
			{
				// don't do the default operation ourselves
				e.Handled = true;
				EditableTextBox.Cut();
			}
			if (e.Handled)
			{
				//to check if breadramps exist on the path
				var viewModel = this.DataContext as NavigatorViewModel;
				if (viewModel != null && viewModel.CopyCommand.CanExecute(e.Parameter))
				{
					viewModel.CopyCommand.Execute(e.Parameter);
				}
			}
		}
	}
}
