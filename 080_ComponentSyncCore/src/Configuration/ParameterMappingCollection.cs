/*
 * Keeps a table's parameter-to-column mappings in insertion order. Each mapping records the
 * parameter, its column, a type and whether it is included.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ComponentSync.Core.Configuration
{
    public class ParameterMappingCollection : IEnumerable<ParameterMapping>
    {
        private readonly List<ParameterMapping> mappings = new List<ParameterMapping>();

        /// <summary>
        /// The mapping of this parameter, or null.
        /// </summary>
        public ParameterMapping this[string parameterName] => mappings.FirstOrDefault(m => m.ParameterName == parameterName);

        public ParameterMapping Add(string parameterName, string columnName, string type, bool isIncluded)
        {
            var mapping = new ParameterMapping
            {
                ParameterName = parameterName,
                ColumnName = columnName,
                Type = type,
                IsIncluded = isIncluded
            };
            mappings.Add(mapping);
            return mapping;
        }

        /// <summary>
        /// Removes the first entry equal to the given mapping and returns false when there is none.
        /// </summary>
        public bool Remove(ParameterMapping mapping) => mappings.Remove(mapping);

        public void Clear() => mappings.Clear();

        public IEnumerator<ParameterMapping> GetEnumerator() => mappings.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
