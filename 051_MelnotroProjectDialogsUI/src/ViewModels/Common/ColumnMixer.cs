/*
 * Adds hidden grid columns for field names that are not yet present, and restores their saved
 * state under the dialog and grid names given at construction.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
	using System.Collections.Generic;
	using System.Linq;
	using Melnotro.Controls.Wpf;
	using Melnotro.ProjectDialogs.Interfaces;

	internal class ColumnMixer
	{
		private readonly IUISettingsManager uiSettingsManager;

		private readonly string dialogName;

		private readonly string gridName;

		public ColumnMixer(IUISettingsManager uiSettingsManager, string dialogName, string gridName)
		{
			this.uiSettingsManager = uiSettingsManager;
			this.dialogName = dialogName;
			this.gridName = gridName;
		}

		public void AppendColumnsFromFieldNames(ObservableCollectionEx<ColumnViewModel> columns, IEnumerable<string> fieldNames)
		{
			// Names match existing columns by ordinal, case-sensitive comparison; repeated names
			// within fieldNames are not checked against each other.
			var columnsToAdd = fieldNames
				.Where(fieldName => !columns.Any(column => string.Equals(column.FieldName, fieldName)))
				.Select(fieldName => new UnboundColumnViewModel(fieldName, null, null) { Visible = false })
				.ToList();
			// Saved state is applied before the columns join the collection, so they arrive with
			// their restored visibility.
			uiSettingsManager.LoadColumnsState(columnsToAdd, dialogName, gridName);
			columns.AddRangeSuppressChangeEvents(columnsToAdd);

			MakeAtLeastOneColumnVisible(columns);
		}

		private void MakeAtLeastOneColumnVisible(IList<ColumnViewModel> columns)
		{
			// Example: three columns that are all hidden get the first one shown, while an empty
			// list is left as it is.
			if (columns.Count == 0 || columns.Any(col => col.Visible))
			{
				return;
			}

			// For dialog grids at the first time we should show at least one column.
			columns[0].Visible = true;
		}
	}
}
