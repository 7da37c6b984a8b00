using ComponentSync.Core.Configuration;

namespace ComponentSync.Server.Mapping
{
    /// <summary>
    /// The column a component parameter takes its value from, edited in the table's parameter mapping.
    /// </summary>
    public class ComponentParameterMapping
    {
        public ComponentParameterMapping(ParameterMapping mapping, ParameterSource source, bool isRequired)
        {
            Mapping = mapping;
            Source = source;
            IsRequired = isRequired;
        }

        public ParameterMapping Mapping { get; }

        public ParameterSource Source { get; }

        public bool IsRequired { get; }

        public string ComponentParameter
        {
            get => Mapping.ParameterName;
            set => Mapping.ParameterName = value;
        }

        /// <summary>
        /// A parameter without a column is left out of the components.
        /// </summary>
        public string TableColumn
        {
            get => Mapping.ColumnName;
            set
            {
                Mapping.ColumnName = value;
                Mapping.IsIncluded = !string.IsNullOrEmpty(value);
            }
        }

        public string DataType => Mapping.Type;

        public bool IsIncluded => Mapping.IsIncluded;

        public bool IsRevisionParameter
        {
            get => Mapping.IsRevisionParameter;
            set => Mapping.IsRevisionParameter = value;
        }
    }
}
