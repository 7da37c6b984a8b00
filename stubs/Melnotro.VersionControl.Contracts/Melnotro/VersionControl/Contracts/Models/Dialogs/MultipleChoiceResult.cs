// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Models.Dialogs.MultipleChoiceResult.
namespace Melnotro.VersionControl.Contracts.Models.Dialogs
{
    public enum MultipleChoiceResult
    {
        Yes,
        YesToAll,
        No
    }
}
