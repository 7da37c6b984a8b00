using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PDNAnalyzer.Data.Misc
{
    /// <summary>
    /// The columns a result table is sorted by, the first one deciding first. Cells that read as numbers
    /// (with an engineering prefix, e.g. "1.5m") sort by value, others by text.
    /// </summary>
    public class ResultTableSotringController
    {
        public enum Direction
        {
            Undefined,
            Ascending,
            Descending
        }

        public class SortingTask
        {
            public int Column { get; set; }

            public Direction Direction { get; set; }
        }

        private readonly List<SortingTask> tasks = new List<SortingTask>();

        public SortingTask FindTaskByColumn(int column)
        {
            return tasks.FirstOrDefault(x => x.Column == column);
        }

        /// <summary>
        /// A column sorted again turns around. Without incremental sorting the column becomes the only one
        /// sorted by; with it, the column is added after the others.
        /// </summary>
        public void AddColumn(int column, bool incremental)
        {
            SortingTask task = FindTaskByColumn(column);
            Direction direction = task != null && task.Direction == Direction.Ascending ? Direction.Descending : Direction.Ascending;
            if (!incremental)
            {
                tasks.Clear();
            }
            if (task == null || !incremental)
            {
                task = new SortingTask { Column = column };
                tasks.Add(task);
            }
            task.Direction = direction;
        }

        public int Compare(IList<string> first, IList<string> second)
        {
            foreach (SortingTask task in tasks)
            {
                int result = CompareCells(first[task.Column], second[task.Column]);
                if (result != 0)
                {
                    return task.Direction == Direction.Descending ? -result : result;
                }
            }
            return 0;
        }

        private static int CompareCells(string first, string second)
        {
            double firstValue, secondValue;
            if (TryReadNumber(first, out firstValue) && TryReadNumber(second, out secondValue))
            {
                return firstValue.CompareTo(secondValue);
            }
            return string.Compare(first, second, StringComparison.OrdinalIgnoreCase);
        }

        private const string Prefixes = "pnµumkMG";
        private static readonly double[] Factors = { 1e-12, 1e-9, 1e-6, 1e-6, 1e-3, 1e3, 1e6, 1e9 };

        private static bool TryReadNumber(string text, out double value)
        {
            text = (text ?? "").Trim();
            double factor = 1;
            int prefix = text.Length > 1 ? Prefixes.IndexOf(text[text.Length - 1]) : -1;
            if (prefix >= 0)
            {
                factor = Factors[prefix];
                text = text.Substring(0, text.Length - 1);
            }
            bool read = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            value *= factor;
            return read;
        }
    }
}
