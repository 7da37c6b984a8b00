using System.Collections.Generic;

namespace SchLibGenerationTool.Import.ViewModel
{
    /// <summary>
    /// The imported lines, each a list of column values, with the property each column holds.
    /// </summary>
    public class LineValuesCollection : List<IList<string>>
    {
        public LineValuesCollection(IEnumerable<IList<string>> lines, IDictionary<int, string> propertyPositions) : base(lines)
        {
            PropertyPositions = new Dictionary<int, string>(propertyPositions);
        }

        public Dictionary<int, string> PropertyPositions { get; }

        /// <summary>
        /// The value of a property on a line; null when no column holds the property or the line is
        /// shorter than that column.
        /// </summary>
        public string GetValue(IList<string> line, string propertyName)
        {
            foreach (var position in PropertyPositions)
            {
                if (position.Value == propertyName && position.Key < line.Count)
                {
                    return line[position.Key];
                }
            }

            return null;
        }
    }
}
