/*
 * Info, warning and No/Yes confirmation prompts; confirmations return a bool and may take a
 * caption and an owner window.
 */
namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IMessageBoxService
    {
        void ShowInfo(string message);

        bool ConfirmNoYes(string message, object ownerWindow);

        bool ConfirmNoYes(string caption, string message, object ownerWindow);

        void ShowWarning(string caption, string message, object ownerWindow);
    }
}
