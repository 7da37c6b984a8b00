/*
 * Immutable description of a table column choice, compared by its name and its usage flag.
 */
using JetBrains.Annotations;

namespace InteractiveProperties.Providers.ComponentSync.DataModel
{
    public class TableColumnInfo
    {
        public TableColumnInfo(string columnName, bool isUsed = false)
        {
            this.ColumnName = columnName;
            this.IsUsed = isUsed;
        }

        public string ColumnName { get; }

        public bool IsUsed { get; }

        public override bool Equals(object obj)
        {
            var other = obj as TableColumnInfo;
            return other != null && this.Equals(other);
        }

        /// <summary>
        /// Name comparison is ordinal and case-sensitive, so "Col" and "col" are different columns.
        /// </summary>
        protected bool Equals(TableColumnInfo other)
        {
            return string.Equals(this.ColumnName, other.ColumnName) && this.IsUsed.Equals(other.IsUsed);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: a null name with IsUsed true gives 0 * 397 ^ 1 = 1; unchecked lets the
                // multiply wrap instead of throwing on overflow.
                return ((this.ColumnName != null ? this.ColumnName.GetHashCode() : 0) * 397) ^ this.IsUsed.GetHashCode();
            }
        }

        /// <summary>
        /// Formats as the bare column name, which is null when none was given.
        /// </summary>
        public override string ToString()
        {
            return ColumnName;
        }
    }
}
