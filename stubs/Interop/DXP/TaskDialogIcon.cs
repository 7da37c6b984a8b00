// Stand-in for the host's interop enum DXP.TaskDialogIcon.
namespace DXP
{
    public enum TaskDialogIcon
    {
        Information,
        Question,
        tdsWarning,
        Warning,
        TaskDialogIconShield
    }
}
