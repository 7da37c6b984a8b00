/*
 * Forwards info, warning and yes/no prompts to the control library's MessageBox. Where the caller
 * gives no caption, a fixed one is used.
 */
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
namespace Melnotro.ProjectDialogs.UI.Services
{
	class MessageBoxService : IMessageBoxService
	{
		public void ShowInfo(string message)
		{
			Melnotro.Controls.Wpf.MessageBox.ShowInfo(message, "Information");
		}

		public bool ConfirmNoYes(string message, object ownerWindow)
		{
			// An owner that is not a Window reaches the library as null through the as cast.
			return Melnotro.Controls.Wpf.MessageBox.ConfirmNoYes(message, "Confirm", ownerWindow as Window);
		}
		public bool ConfirmNoYes(string caption, string message, object ownerWindow)
		{
			// The library takes the message before the caption, so the arguments are passed in
			// reverse order.
			return Melnotro.Controls.Wpf.MessageBox.ConfirmNoYes(message, caption, ownerWindow as Window);
		}
		public void ShowWarning(string caption, string message, object ownerWindow)
		{
			Melnotro.Controls.Wpf.MessageBox.Show(message, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation, ownerWindow as Window);
		}
	}
}
