/*
 * Wraps a DbTableInfo for display and adds an inclusion flag. It exposes the table's names and
 * description, and raises InclusionChanged when IsIncluded is set.
 */
using System;
using ComponentSync.Core.Data;

namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels
{
    public class TableViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
    {
        #region Properties

        private readonly DbTableInfo dbTableInfo;

        public string SchemaName => dbTableInfo.Schema;
        public string TableName => dbTableInfo.Name;
        public string FullTableName => dbTableInfo.FullName;
        /// <summary>
        /// Returns null instead of a blank or whitespace description.
        /// </summary>
        public object TableToolTip => string.IsNullOrWhiteSpace(dbTableInfo.Description) ? null : dbTableInfo.Description;

        private bool isIncluded;
        public bool IsIncluded
        {
            get => isIncluded;
            // InclusionChanged is raised with this row as the sender and empty arguments.
            set => SetAndRun(ref isIncluded, value, () => InclusionChanged?.Invoke(this, EventArgs.Empty));
        }

        public event EventHandler InclusionChanged;

        #endregion Properties

        public TableViewModel(DbTableInfo dbTableInfo)
        {
            this.dbTableInfo = dbTableInfo;
        }
    }
}
