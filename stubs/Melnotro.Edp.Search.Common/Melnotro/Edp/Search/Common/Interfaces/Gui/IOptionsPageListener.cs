// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.Gui.IOptionsPageListener: told when the options page loads and saves.
namespace Melnotro.Edp.Search.Common.Interfaces.Gui
{
    public interface IOptionsPageListener
    {
        void NotifyOptionsLoadingInProgress();
        void NotifyOptionsLoadingIsDone();
        void NotifyOptionsSaveStarting();
    }
}
