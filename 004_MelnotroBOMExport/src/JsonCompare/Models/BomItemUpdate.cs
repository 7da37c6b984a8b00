namespace Melnotro.BOM.Export.JsonCompare.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Points at an item of the changeset by its index, with the property changes of a changed item.
    /// Two updates of the same index are equal.
    /// </summary>
    public class BomItemUpdate
    {
        public BomItemUpdate(int index, List<PropertyUpdate> changes = null)
        {
            Index = index;
            Changes = changes;
        }

        [JsonProperty("index")] public int Index { get; }

        [JsonProperty("changes", NullValueHandling = NullValueHandling.Ignore)] public List<PropertyUpdate> Changes { get; }

        public override bool Equals(object obj) => obj is BomItemUpdate other && other.Index == Index;

        public override int GetHashCode() => Index;
    }
}
