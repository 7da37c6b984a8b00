namespace PDNAnalyzer.Serialization
{
    /// <summary>
    /// Saves and loads a simulator's setup as a .pdna file.
    /// </summary>
    internal interface IPDNASerializtionService
    {
        void SaveSimulatorToFile(SimulatorManager simulator, string fileName, bool saveResults);

        SimulatorManager LoadSimulatorFromFile(string fileName);
    }
}
