/*
 * Empty marker message sent through the messenger for the Up-Alt hotkey.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog
{
    internal class HotkeyMessage
    {
    }
}
