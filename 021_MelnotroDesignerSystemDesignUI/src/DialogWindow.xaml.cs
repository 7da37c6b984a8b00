/*
 * Window that DialogDirector creates for dialogs; its constructor loads the XAML and subscribes to
 * the shared messenger so that a DialogMessage of type Close closes it.
 */
using Infrastructure.Messaging.Implementation;
using Melnotro.Designer.SystemDesign.UI.Controls.DialogWindows;
using Melnotro.Designer.SystemDesign.UI.Messages;
using System.Windows;

namespace Melnotro.Designer.SystemDesign.UI
{
    public partial class DialogWindow : Controls.DialogWindows.DialogWindow
	{
		public DialogWindow()
		{
			InitializeComponent();
            Messenger.Default.Register<DialogMessage>(this, message =>
            {
                switch (message.MessageType)
                {
                    case DialogMessageType.Close: Close(); break;
                }
            });
		}
	}
}
