using System.Collections.Generic;

namespace JTAGMaps.Source_Code
{
    /// <summary>
    /// One device on a test chain, as detected or read from its BSDL file.
    /// </summary>
    public class DeviceInformation
    {
        public string DeviceName { get; set; }

        public string IdCode { get; set; }

        public string Package { get; set; }

        public string Manufacturer { get; set; }

        public string DeviceType { get; set; }

        public string BsdlFile { get; set; }

        public bool DetectedInfo { get; set; }

        public List<string> IdCodesFromBsdlFile { get; set; }

        public List<string> PackagesFromBsdlFile { get; set; }
    }
}
