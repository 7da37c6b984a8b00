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

        /// <summary>
        /// A copy of these settings for the given simulator, so two simulators never share them.
        /// </summary>
        public SimulationSettings Clone(SimulatorManager simulator)
        {
            var serializer = new DataContractSerializer(typeof(SimulationSettings));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, this);
                stream.Position = 0;
                return (SimulationSettings)serializer.ReadObject(stream);
            }
        }
    }
}
