using System.IO;
using PDNA.Services;
using PDNAnalyzer.Common;
using PDNAnalyzer.Serialization.Data;
using RT_PCB;

namespace PDNAnalyzer.Serialization
{
    /// <summary>
    /// A .pdna file holds one record of the simulator's data contract, framed by its length.
    /// </summary>
    internal class PDNASerializtionService : IPDNASerializtionService
    {
        /// <summary>
        /// The setup is written: networks, regulators and settings. Results are not part of it, so
        /// saveResults (false at every caller) writes nothing more.
        /// </summary>
        public void SaveSimulatorToFile(SimulatorManager simulator, string fileName, bool saveResults)
        {
            byte[] data = SerializationUtils.SerializeToByteArray(SimulatorManagerData.FromObject(simulator));
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                SerializationUtils.WriteBytesToFileStream(stream, data);
            }
        }

        /// <summary>
        /// The setup is applied to the board it was saved for when the host has that board open,
        /// else to the current board.
        /// </summary>
        public SimulatorManager LoadSimulatorFromFile(string fileName)
        {
            SimulatorManagerData data;
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                data = SerializationUtils.DeserializeFromByteArray<SimulatorManagerData>(SerializationUtils.ReadBytesFromFileStream(stream));
            }

            IPCB_Board board = DXP.GlobalVars.PCBServer?.GetPCBBoardByPath(data.BoardFileName) ?? PDNAServiceProvider.ADService.GetCurrentBoard();
            return data.ToObject(board);
        }
    }
}
