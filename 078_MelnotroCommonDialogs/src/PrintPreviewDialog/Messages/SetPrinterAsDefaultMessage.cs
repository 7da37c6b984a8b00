using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Messages
{
    /// <summary>
    /// Sent when the user asks to make a printer the default one.
    /// </summary>
    public class SetPrinterAsDefaultMessage : MessageBase
    {
        public SetPrinterAsDefaultMessage(object sender, string printer) : base(sender)
        {
            Printer = printer;
        }

        public string Printer { get; }
    }
}
