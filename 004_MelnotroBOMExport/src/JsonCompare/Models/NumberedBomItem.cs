/*
 * BomItem copy that also serializes a sequenceNumber. The constructor copies the given item's
 * parameters and manufacturers and stores the number assigned by the changeset's item table.
 */
using Melnotro.BOM;
using Melnotro.SystemBOM;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Melnotro.BOM.Export.JsonCompare.Models
{
    public class NumberedBomItem: BomItem
    {
        [JsonProperty("sequenceNumber")] public int SequenceNumber { get; set; }

        public NumberedBomItem(IBomItem item, int sequenceNumber)
        {
            SequenceNumber = sequenceNumber;
            this.Parameters.AddRange(item.Parameters);
            this.Manufacturers.AddRange(item.Manufacturers);
        }
    }
}
