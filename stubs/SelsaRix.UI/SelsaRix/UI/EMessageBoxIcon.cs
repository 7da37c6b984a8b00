// Stand-in for the SelsaRix UI library's SelsaRix.UI.EMessageBoxIcon.
namespace SelsaRix.UI
{
    public enum EMessageBoxIcon
    {
        Information,
        Question,
        Warning,
        Error
    }
}
