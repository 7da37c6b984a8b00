using System.Collections.Generic;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// Which catalogs each BOM is linked to once both are imported, kept in LinkMapping.json.
    /// </summary>
    public class UploaderLink
    {
        public Dictionary<string, List<string>> linkPairs { get; set; }
    }
}
