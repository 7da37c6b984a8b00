/*
 * Menu command state returned by IRcsMenuManager.RcsMenuItemProcessGetState: enabled, checked and
 * visible flags, header text and an image file.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class CommandState
    {
        public bool IsEnabled { get; set; }
        public bool IsChecked { get; set; }
        public bool IsVisible { get; set; }
        public string Header { get; set; }
        public string ImageFile { get; set; }
    }
}
