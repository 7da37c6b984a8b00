// Stand-in for the host's Melnotro.Controls.Wpf.Reporting.ILogger: where the UI controls log to.
namespace Melnotro.Controls.Wpf.Reporting
{
    public interface ILogger
    {
        void Debug(string message);

        void Info(string message);

        void Error(string message);
    }
}
