using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PDNAnalyzer.Data.Settings;

namespace PDNAnalyzer.Data
{
    /// <summary>
    /// A .pidc_config file (JSON): one power network written by nets, component designators and pin
    /// names, so it can be applied again to the board it was made for.
    /// </summary>
    public class SimulateTemplate
    {
        public string BoardFile { get; set; }

        public string SourcePowerNet { get; set; }

        public string LoadPowerNet { get; set; }

        public string GroundNet { get; set; }

        public List<string> IgnoreNets { get; set; }

        public PinModelTemplate SourceModel { get; set; }

        public List<PinModelTemplate> LoadModels { get; set; } = new List<PinModelTemplate>();

        public List<List<PassiveModelTemplate>> PassiveGroups { get; set; }

        public List<LayerConductivity> ConductivitySettings { get; set; }

        public double ViaWallThickness { get; set; }

        /// <summary>
        /// Null when the file is missing or is no template.
        /// </summary>
        public static SimulateTemplate LoadFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<SimulateTemplate>(File.ReadAllText(fileName));
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// A source or load: the components and pins it sits on and its electrical properties.
    /// </summary>
    public class PinModelTemplate
    {
        public string PowerNet { get; set; }

        public string GroundNet { get; set; }

        public string PowerComponent { get; set; }

        public string GroundComponent { get; set; }

        public List<string> PowerPins { get; set; }

        public List<string> GroundPins { get; set; }

        public SourcePropertiesTemplate SourceProperties { get; set; }

        public LoadPropertiesTemplate LoadProperties { get; set; }
    }

    public class SourcePropertiesTemplate
    {
        public double MinDCVoltage { get; set; }

        public double MaxResistance { get; set; }

        public double MaxDCCurrent { get; set; }

        public double MaxPinCurrent { get; set; }

        public double MaxGndPinCurrent { get; set; }
    }

    public class LoadPropertiesTemplate
    {
        public bool UseCurrent { get; set; }

        public double MaxDCCurrent { get; set; }

        public double MinDCVoltage { get; set; }

        public double MinResistance { get; set; }
    }

    public class PassiveModelTemplate
    {
        public PinModelTemplate PinModel { get; set; }

        public bool Enable { get; set; }

        public double Resistance { get; set; }
    }
}
