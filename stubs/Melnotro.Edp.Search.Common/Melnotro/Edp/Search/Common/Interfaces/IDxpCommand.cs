// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.IDxpCommand: a host action offered in a panel.
namespace Melnotro.Edp.Search.Common.Interfaces
{
    public interface IDxpCommand
    {
        string Caption { get; }
        void Execute();
    }
}
