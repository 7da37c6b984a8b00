using System.IO;
using GraphicalInterface;
using RT_PCB;
using TObjectId = RT_PCB.TObjectId;
using TObjectSet = RT_PCB.TObjectSet;

namespace ExportProject.Model3D;

/// <summary>
/// Writes a board's 3D data through the PCB server's graphite view.
/// </summary>
public static class Model3dExporter
{
    /// <summary>
    /// The file written into outputFolder, named after the board; null when the board is not open.
    /// </summary>
    public static string Export3dModel(string boardPath, string outputFolder, IPCB_ServerInterface pcbServer)
    {
        IPCB_Board board = pcbServer.GetPCBBoardByPath(boardPath);
        if (board == null) return null;
        string fileName = Path.GetFileNameWithoutExtension(boardPath) + ".graphite";
        pcbServer.GetState_GraphiteView().ExportToGraphite(board, Path.Combine(outputFolder, fileName), new GraphiteCallbacks());
        return fileName;
    }

    /// <summary>
    /// Objects keep their own colours and ids.
    /// </summary>
    private class GraphiteCallbacks : IPCBView_Graphite_Callbacks
    {
        public void OnAssignGeometryColor2D(IPCB_Primitive argGeometryPrimitive, out byte argR, out byte argG, out byte argB, out byte argOpacity, out bool argUseThisColor)
        {
            argR = argG = argB = argOpacity = 0;
            argUseThisColor = false;
        }

        public void OnAssignNodeItemId(IPCB_Primitive argNodeItemPrimitive, ref uint argNodeItemId)
        {
        }
    }
}
