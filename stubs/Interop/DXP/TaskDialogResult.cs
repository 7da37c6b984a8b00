// Stand-in for the host's interop enum DXP.TaskDialogResult.
namespace DXP
{
    public enum TaskDialogResult
    {
        Cancel,
        Yes,
        No,
        CustomButton_1,
        CustomButton_2,
        CustomButton_3,
        tdrButton2,
        TaskDialogResultNo,
        TaskDialogResultCustomNoLevel2,
        OK
    }
}
