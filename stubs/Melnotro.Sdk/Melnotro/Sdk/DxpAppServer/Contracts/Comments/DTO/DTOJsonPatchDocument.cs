// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.DTOJsonPatchDocument: a JSON Patch (RFC 6902) list of operations.
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO.Foundation;

namespace Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO
{
    public class DTOJsonPatchDocument
    {
        public List<DTOJsonPatchOperation> Operations { get; } = new List<DTOJsonPatchOperation>();

        public void ReplaceProperty(string path, object value)
        {
            Operations.Add(new DTOJsonPatchOperation { Op = "replace", Path = path, Value = value });
        }

        /// <summary>Applies the replace operations to the object's properties, matched by name without case.</summary>
        public void ApplyTo(object target)
        {
            foreach (var operation in Operations.Where(o => o.Op == "replace"))
            {
                var property = target.GetType().GetProperties()
                    .FirstOrDefault(p => string.Equals(p.Name, operation.Path.TrimStart('/'), StringComparison.OrdinalIgnoreCase))
                    ?? throw new InvalidOperationException("Unknown path " + operation.Path);
                property.SetValue(target, operation.Value == null ? null : Convert.ChangeType(operation.Value, property.PropertyType));
            }
        }
    }
}
