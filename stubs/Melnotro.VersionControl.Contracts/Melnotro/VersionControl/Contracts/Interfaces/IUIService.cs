// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IUIService.
using Melnotro.VersionControl.Contracts.Models.Dialogs;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IUIService
    {
        bool GetUserConfirmation(string message);
        MultipleChoiceResult GetYesAllNoChoiceResult(string message);
        void ShowError(string message, string caption);
    }
}
