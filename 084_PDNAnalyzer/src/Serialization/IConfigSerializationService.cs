/*
 * Loads a simulator for a board from a config file, or imports a config file into an existing
 * simulator and reports success.
 */
using RT_PCB;

namespace PDNAnalyzer.Serialization
{
    /// <summary>
    /// Reads .pidc_config templates.
    /// </summary>
    internal interface IConfigSerializationService
    {
        SimulatorManager LoadFromFile(string fileName, IPCB_Board board);

        bool ImportConfigFile(SimulatorManager simulator, string fileName);
    }
}
