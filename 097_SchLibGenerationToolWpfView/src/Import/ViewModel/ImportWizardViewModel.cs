using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;

namespace SchLibGenerationTool.Import.ViewModel
{
    /// <summary>
    /// Splits pasted text into lines and columns and lets each column be given one of the
    /// properties the import fills.
    /// </summary>
    public abstract class ImportWizardViewModel : ViewModelBase
    {
        private readonly string text;
        private char separator;
        private bool skipFirstLine;
        private Dictionary<int, string> propertyPositions = new Dictionary<int, string>();

        protected ImportWizardViewModel(string text, IEnumerable<string> properties)
        {
            this.text = text ?? string.Empty;
            Properties = properties.ToList();
            // Tabs come from spreadsheets; otherwise semicolons, then commas, split the columns.
            separator = this.text.Contains('\t') ? '\t' : this.text.Contains(';') ? ';' : ',';
            SetPropertyPositions(null);
        }

        public IList<string> Properties { get; }

        public char Separator
        {
            get { return separator; }
            set { separator = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(Lines)); }
        }

        public bool SkipFirstLine
        {
            get { return skipFirstLine; }
            set { skipFirstLine = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(Lines)); }
        }

        public int ColumnCount => SplitLines().Select(line => line.Count).DefaultIfEmpty(0).Max();

        /// <summary>
        /// The non-empty lines of the text, split at the separator and trimmed.
        /// </summary>
        public LineValuesCollection Lines => new LineValuesCollection(SplitLines().Skip(skipFirstLine ? 1 : 0), propertyPositions);

        /// <summary>
        /// Gives a column a property; the column that held the property before loses it.
        /// </summary>
        public void SetPropertyPosition(int column, string propertyName)
        {
            foreach (var taken in propertyPositions.Where(p => p.Value == propertyName).Select(p => p.Key).ToList())
            {
                propertyPositions.Remove(taken);
            }

            propertyPositions[column] = propertyName;
            RaisePropertyChanged(nameof(Lines));
        }

        /// <summary>
        /// Without saved positions the columns take the properties in order; saved positions are
        /// kept for the columns this text has.
        /// </summary>
        public void SetPropertyPositions(Dictionary<int, string> positions)
        {
            var columns = ColumnCount;
            propertyPositions = positions == null
                ? Enumerable.Range(0, Math.Min(columns, Properties.Count)).ToDictionary(i => i, i => Properties[i])
                : positions.Where(p => p.Key < columns && Properties.Contains(p.Value)).ToDictionary(p => p.Key, p => p.Value);
            RaisePropertyChanged(nameof(Lines));
        }

        public Dictionary<int, string> GetPropertyPositions()
        {
            return new Dictionary<int, string>(propertyPositions);
        }

        private IEnumerable<IList<string>> SplitLines()
        {
            return text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(line => line.Trim().Length > 0)
                .Select(line => (IList<string>)line.Split(separator).Select(value => value.Trim()).ToList());
        }
    }
}
