// Stand-in for the host's interop interface RT_PCB.IPCB_DialogsManagerEntry: the dialogs the host opens through the PCB dialogs plug-in's COM entry.
namespace RT_PCB
{
    public interface IPCB_DialogsManagerEntry
    {
        bool ShowPrintPreviewDialog(RT_Outputs.IPrintSettings settings);
        bool ShowPrintOutPropertiesDialog(RT_Outputs.IPrintSettings settings);
        bool ShowGerberPropertiesDialog(RT_GerberOutputs.IGerberSettingsInfoBase argSettings);
        bool ShowBoardStackReportPropertiesDialog(IBoardStackReportSettings argSettings);
        bool ShowHealthCheckIssuesDialog(IPCB_Board board, IHealthCheckIssuesSettings settings);
    }
}
