using System.IO;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Data.Settings
{
    /// <summary>
    /// The settings of one simulator, saved with it in a .pdna file.
    /// </summary>
    [DataContract]
    public class SimulationSettings
    {
        [DataMember]
        public ConductorsSettings Conductors { get; set; } = new ConductorsSettings();

        [DataMember]
        public VisualisationSettings Visualisation { get; set; } = new VisualisationSettings();

        /// <summary>
        /// A copy of these settings for the given simulator, so two simulators never share them. Settings
        /// saved before the display settings existed get the default ones.
        /// </summary>
        public SimulationSettings Clone(SimulatorManager simulator)
        {
            var serializer = new DataContractSerializer(typeof(SimulationSettings));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, this);
                stream.Position = 0;
                var copy = (SimulationSettings)serializer.ReadObject(stream);
                copy.Visualisation = copy.Visualisation ?? new VisualisationSettings();
                copy.Visualisation.Simulator = simulator;
                return copy;
            }
        }
    }
}
