// Stand-in for the host's interop enum DXP.TaskDialogCommonButtons.
namespace DXP
{
    public enum TaskDialogCommonButtons
    {
        TaskDialogOkCommon
    }
}
