using System.Collections.Generic;

namespace SelsaRix.ConfigurationStore.Models
{
    /// <summary>
    /// A named list of the CAD properties that go into a BOM or catalog.
    /// </summary>
    public class BOMTemplate
    {
        public BOMTemplate()
        {
        }

        public BOMTemplate(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public List<string> Value { get; set; } = new List<string>();
    }
}
