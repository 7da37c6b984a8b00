// Stand-in for the host BOM engine's Melnotro.BOM.Schema.BomSchema: holds the rows it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.BOM.Schema
{
    public class BomSchema : IBomSchema, IComparableBom
    {
        public BomSchema(IBomManager manager, string documentFileName)
        {
            Manager = manager;
            DocumentFileName = documentFileName;
        }

        public IBomManager Manager { get; }

        public IList<IBomComponent> Components { get; } = new List<IBomComponent>();

        public BomParameterList Totals { get; } = new BomParameterList();

        /// <summary>One definition a parameter name, the first component's that holds it.</summary>
        public IEnumerable<IBomParameterDefinition> ParameterDefinitions =>
            Components.SelectMany(c => c.Parameters).GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase).Select(g => g.First());

        public string DocumentFileName { get; }

        public DateTime CreatedAt { get; } = DateTime.Now;

        public string CurrentVariant => Manager?.Options.VariantName ?? string.Empty;

        public IEnumerable<string> Variants => Manager?.Variants ?? Enumerable.Empty<string>();

        IEnumerable<IBomComponent> IComparableBom.Components => Components;
    }
}
