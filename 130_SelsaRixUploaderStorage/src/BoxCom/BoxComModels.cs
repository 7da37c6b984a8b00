using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelsaRix.UploaderStorage.BoxCom
{
    public enum BoxComItemType
    {
        File,
        Folder,
        Web_Link
    }

    /// <summary>
    /// A Box file or folder.
    /// </summary>
    public class BoxComItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public BoxComItemType Type { get; set; }
    }

    public class BoxComItemList
    {
        public List<BoxComItem> Entries { get; set; }
    }

    /// <summary>
    /// A chunked upload session; each part but the last is PartSize bytes.
    /// </summary>
    public class BoxComSession
    {
        public string Id { get; set; }

        [JsonProperty("part_size")]
        public int PartSize { get; set; }

        [JsonProperty("total_parts")]
        public int TotalParts { get; set; }
    }

    public class BoxComSessionPart
    {
        [JsonProperty("part_id")]
        public string PartId { get; set; }

        public long Offset { get; set; }

        public long Size { get; set; }

        public string Sha1 { get; set; }
    }
}
