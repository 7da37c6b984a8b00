// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.ILogger.
namespace Melnotro.Edp.Search.Common.Interfaces
{
    public interface ILogger
    {
        void Debug(string message);
    }
}
