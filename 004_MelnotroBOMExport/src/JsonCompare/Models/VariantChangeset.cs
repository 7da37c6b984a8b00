/*
 * One variant's diff for JSON, with item updates grouped into added, changed and removed, each
 * starting as an empty list. The variant must not be null; the base variant is the empty string.
 */
namespace Melnotro.BOM.Export.JsonCompare.Models
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class VariantChangeset
    {
        public VariantChangeset(string variant)
        {
            Variant = variant ?? throw new ArgumentNullException(nameof(variant));
        }

        [JsonProperty("variant")] public readonly string Variant;

        [JsonProperty("added")] public List<BomItemUpdate> Added { get; set; } = new List<BomItemUpdate>();

        [JsonProperty("changed")] public List<BomItemUpdate> Changed { get; set; } = new List<BomItemUpdate>();

        [JsonProperty("removed")] public List<BomItemUpdate> Removed { get; set; } = new List<BomItemUpdate>();
    }
}
