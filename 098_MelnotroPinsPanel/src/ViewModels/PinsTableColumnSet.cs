/*
 * Builds the pins table's column list: six fixed columns followed by one pads column for each
 * operational target model. Fixed columns persist their visible index per header. Pads-column
 * visibility is kept as hidden display names per component ID in a dictionary. WriteSettings
 * flattens that dictionary into a single string and ReadSettings parses it back. GetColumns wires
 * each pads column's VisibilityChanged event to update the dictionary, so a later WriteSettings
 * persists the user's choice.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Settings;
using System.Collections.Generic;
using System.Linq;
using Melnotro.PinsPanel.Model;
using DevExpress.Mvvm;

namespace Melnotro.PinsPanel.ViewModels
{
    internal class PinsTableColumnSet
    {
        /// <summary>
        /// Maps a component ID to the display names of its hidden pads columns. A missing key means
        /// every pads column is visible.
        /// </summary>
        private readonly Dictionary<string, ISet<string>> hiddenPadsColumns;
        private readonly List<PinsTableColumn> permanentColumns;

        /// <summary>
        /// Visible flags [true, false, true] give indexes 0, -1 and 1.
        /// </summary>
        public static void UpdateVisibleIndexes(IEnumerable<PinsTableColumn> columns)
        {
            var visibleIndex = 0;
            foreach (var column in columns)
            {
                if (column.Visible)
                {
                    column.VisibleIndex = visibleIndex;
                    visibleIndex++;
                }
                else
                {
                    column.VisibleIndex = -1;
                }
            }
        }

        public PinsTableColumnSet()
        {
            hiddenPadsColumns = new Dictionary<string, ISet<string>>();
            permanentColumns = new List<PinsTableColumn>
            {
                new PinsTableColumn {Header = "Name", FieldName = "PinName", Visible = true, VisibleIndex = 0},
                new PinsTableColumn {Header = "Pin Des", FieldName = "PinDesignator", Visible = true, VisibleIndex = 1},
                new PinsTableColumn {Header = "Type", FieldName = "PinType", Visible = true, VisibleIndex = 2},
                new PinsTableColumn {Header = "Part Number", FieldName = "PartNumber", Visible = false, VisibleIndex = -1},
                new PinsTableColumn {Header = "Pin/Pkg Length", FieldName = "PinOrPkgLength", Visible = false, VisibleIndex = -1},
                new PinsTableColumn {Header = "Propagation Delay", FieldName = "PropagationDelay", Visible = false, VisibleIndex = -1}
            };
        }

        public IEnumerable<PinsTableColumn> GetColumns(ComponentPinMappingModel model)
        {
            foreach (var column in permanentColumns)
            {
                yield return column;
            }

            // Pads-column indexes start after the fixed columns (6 here), whether or not those
            // fixed columns are visible.
            var visibleIndex = permanentColumns.Count;
            foreach (var target in model.Targets)
            {
                if (!target.IsOperational)
                {
                    continue;
                }

                var isStoredVisible = GetStoredVisibility(model, target);
                var padsColumn = new PadsColumn(target)
                {
                    Header = target.DisplayName ?? "",
                    FieldName = null,
                    Visible = isStoredVisible,
                    VisibleIndex = isStoredVisible ? visibleIndex : -1,
                };
                // The handler captures this model and target, so toggling the column updates that
                // component's hidden-name set.
                padsColumn.VisibilityChanged += (obj, args) => UpdateStoredVisibility(model, target, padsColumn.Visible);
                // Builds a bracketed source path from the column Id, escaped so that ',', '[' and
                // ']' inside the Id don't break the path.
                padsColumn.ValueDataSource = $"[{EscapeIndexParameter(padsColumn.Id)}]";
                yield return padsColumn;

                if (isStoredVisible)
                {
                    visibleIndex++;
                }
            }
        }

        public bool OpenSelectColumnsDialog()
        {
            // Only fixed columns are offered, in their current index order. Hidden ones carry -1
            // and so come first.
            var viewModel = new SelectColumnsViewModel(permanentColumns
                .OrderBy(col => col.VisibleIndex)
                .Select(col => new ColumnDisplayViewModel
                {
                    DisplayName = col.Header,
                    IsVisible = col.Visible,
                    Origin = col
                }));

            if (!SelectColumns.ShowDialog(viewModel, null, null, true))
            {
                return false;
            }

            var columnsList = viewModel.ColumnsSource.Where(c => c.IsVisible).ToList();
            foreach (var columnViewModel in viewModel.ColumnsSource)
            {
                var column = (PinsTableColumn) columnViewModel.Origin;
                column.Visible = columnViewModel.IsVisible;
                // Visible columns get their position among the visible ones. Hidden columns are
                // not in columnsList, so IndexOf gives them -1.
                column.VisibleIndex = columnsList.IndexOf(columnViewModel);
            }

            return true;
        }

        public void WriteSettings(ISettingsManager settingsManager)
        {
            foreach (var column in permanentColumns)
            {
                // Stored under the header plus "_VisibleIndex". A value of -1 means hidden.
                settingsManager.GetOrCreateSetting(column.Header + "_VisibleIndex", 0).SettingValue = column.VisibleIndex;
            }

            // Produces "ID|name1|name2^ID2|name3". ReadSettings splits on '^' and '|', so an entry
            // reads back intact only when its IDs and names contain neither character.
            var serialized = hiddenPadsColumns
                .Select(entry => entry.Key + '|' + string.Join("|", entry.Value))
                .ToList();

            var str = string.Join("^", serialized);
            settingsManager.GetOrCreateSetting("HiddenPadsColumns", "").SettingValue = str;
        }

        public void ReadSettings(ISettingsManager settingsManager)
        {
            foreach (var column in permanentColumns)
            {
                // When the setting is missing, the current index is the default. Visibility is
                // derived from whether the index is non-negative.
                column.VisibleIndex = (int) settingsManager.GetOrCreateSetting(column.Header + "_VisibleIndex", column.VisibleIndex).SettingValue;
                column.Visible = column.VisibleIndex >= 0;
            }

            hiddenPadsColumns.Clear();
            var hiddenPadsColumnsSetting = (string) settingsManager.GetOrCreateSetting("HiddenPadsColumns", "").SettingValue;
            // An empty setting yields one entry with an empty key and an empty set.
            foreach (var entry in hiddenPadsColumnsSetting.Split('^'))
            {
                var split = entry.Split('|');
                if (split.Length > 0)
                {
                    hiddenPadsColumns[split[0]] = new HashSet<string>(split.Skip(1));
                }
            }
        }

        private static string EscapeIndexParameter(string parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            var s = parameter;
            // Each ',', '[' and ']' gets a '^' before it, so "a,b" becomes "a^,b". The inserted
            // '^' is not one of the replaced characters, so nothing is escaped twice.
            foreach (var c in new[] {",", "[", "]"})
            {
                s = s.Replace(c, "^" + c);
            }

            return s;
        }

        private void UpdateStoredVisibility(ComponentPinMappingModel model, PinMappingTargetModel target, bool columnVisible)
        {
            var hrid = model.ComponentDefinition.GetItemHRID();
            ISet<string> names;
            // A visible column needs no entry, so the set is created only when the first column of
            // a component is hidden.
            if (!hiddenPadsColumns.TryGetValue(hrid, out names))
            {
                if (columnVisible)
                {
                    return;
                }

                names = new HashSet<string>();
                hiddenPadsColumns[hrid] = names;
            }

            var modelName = target.DisplayName;
            if (columnVisible)
            {
                names.Remove(modelName);
            }
            else
            {
                names.Add(modelName);
            }
        }

        /// <summary>
        /// Columns are visible unless their display name is recorded as hidden for this component.
        /// </summary>
        private bool GetStoredVisibility(ComponentPinMappingModel model, PinMappingTargetModel target)
        {
            var hrid = model.ComponentDefinition.GetItemHRID();
            ISet<string> names;
            if (!hiddenPadsColumns.TryGetValue(hrid, out names))
            {
                return true;
            }

            var modelName = target.DisplayName;
            return !names.Contains(modelName);
        }
    }
}
