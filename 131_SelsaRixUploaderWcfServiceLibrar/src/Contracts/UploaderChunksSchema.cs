using System.Collections.Generic;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// Catalogs sent in chunks: each catalog's chunk files, kept in ChunksSchema.json.
    /// </summary>
    public class UploaderChunksSchema
    {
        public Dictionary<string, List<string>> catalogChunksSetup { get; set; }
    }
}
