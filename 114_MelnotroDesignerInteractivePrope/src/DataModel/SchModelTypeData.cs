/*
 * Immutable description of a model kind: its name, description and whether it is supported, all
 * fixed at construction.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchModelTypeData
    {
        public SchModelTypeData(string name, string description, bool isSupported)
        {
            Name = name;
            Description = description;
            IsSupported = isSupported;
        }

        public string Name { get; }

        public string Description { get; }

        public bool IsSupported { get; }
    }
}
