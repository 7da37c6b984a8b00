using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views.ViewModels
{
    /// <summary>
    /// The panel's warning that a selected text uses a TrueType font that is not installed here.
    /// </summary>
    public sealed class HasUnavailableFontsMessage : PanelNotificationMessage
    {
        public static readonly HasUnavailableFontsMessage Instance = new HasUnavailableFontsMessage();

        private HasUnavailableFontsMessage()
            : base(NotificationMessageType.Warning, "A TrueType font of the selection is not installed; a substitution font is used.")
        {
        }
    }
}
