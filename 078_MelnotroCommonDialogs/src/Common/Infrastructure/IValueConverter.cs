namespace Melnotro.Common.Dialogs.Common.Infrastructure
{
    /// <summary>
    /// A print settings repository that converts values between the document's units and the
    /// displayed units; views bind through it.
    /// </summary>
    public interface IValueConverter : System.Windows.Data.IValueConverter
    {
    }
}
