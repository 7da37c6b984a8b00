using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Messages
{
    /// <summary>
    /// Sent when the user asks to edit the settings of a printer.
    /// </summary>
    public class PrinterSettingsChangedMessage : MessageBase
    {
        public PrinterSettingsChangedMessage(object sender, string printer) : base(sender)
        {
            Printer = printer;
        }

        public string Printer { get; }
    }
}
