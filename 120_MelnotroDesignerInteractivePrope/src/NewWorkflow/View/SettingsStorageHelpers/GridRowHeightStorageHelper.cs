using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers
{
    /// <summary>
    /// Keeps the height of a grid row that the user resizes with a splitter, per object class and
    /// key, in the settings: restored on demand, saved when the user ends a drag.
    /// </summary>
    public class GridRowHeightStorageHelper
    {
        private readonly RowDefinition row;
        private readonly ISettingsService settingsService;
        private readonly string key;
        private readonly double defaultSize;
        private string primitiveClassName;

        public GridRowHeightStorageHelper(RowDefinition row, GridSplitter splitter, ISettingsService settingsService,
            string primitiveClassName, string key, double defaultSize)
        {
            this.row = row;
            this.settingsService = settingsService;
            this.primitiveClassName = primitiveClassName;
            this.key = key;
            this.defaultSize = defaultSize;
            splitter.DragCompleted += OnDragCompleted;
        }

        public void UpdatePrimitiveClassName(string className)
        {
            primitiveClassName = className;
        }

        /// <summary>
        /// Sets the stored height, or the default when none is stored or it can't be read.
        /// </summary>
        public void RestoreState()
        {
            var stored = settingsService?.ReadSection(primitiveClassName, key);
            var height = double.TryParse(stored, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) && value > 0
                ? value
                : defaultSize;
            row.Height = new GridLength(height);
        }

        public void SaveState()
        {
            settingsService?.WriteSection(primitiveClassName, key, row.ActualHeight.ToString(CultureInfo.InvariantCulture));
        }

        private void OnDragCompleted(object sender, DragCompletedEventArgs e) => SaveState();
    }
}
