// Stand-in for the program's Melnotro.Common.Threading.IUiDispatcher: the UI thread a view model hands work to.
namespace Melnotro.Common.Threading
{
    public interface IUiDispatcher
    {
    }
}
