using PCB;

namespace Melnotro.Ansys.Exporter
{
    /// <summary>
    /// Writes a board to an Ansys EDB database with the given options.
    /// </summary>
    public interface IAnsysConverter
    {
        void SavePCBToEDB(IServerDocumentView pcbDocView, IPCB_ServerInterface pcbServer, IPCB_Board pcbBoard, IAnsysExportOptions exportOptions);
    }
}
