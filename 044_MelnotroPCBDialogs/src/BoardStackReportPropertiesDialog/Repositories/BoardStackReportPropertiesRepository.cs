/*
 * Reads the board stack report's column list and unit choice from the host settings object and
 * writes them back: GetColumns builds one view model per indexed column, and Save stores the
 * edited list by position, so the list's order becomes the stored order.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.ViewModels;
using RT_PCB;

namespace Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.Repositories
{
    /// <summary>
    /// The board stack report's columns (order, shown or not) and units from the host's settings.
    /// </summary>
    public class BoardStackReportPropertiesRepository
    {
        private readonly IBoardStackReportSettings settings;

        public BoardStackReportPropertiesRepository(IBoardStackReportSettings settings)
        {
            this.settings = settings;
        }

        public IEnumerable<BoardStackReportColumnViewModel> GetColumns()
        {
            // ToList reads the settings once here instead of again on each enumeration.
            return Enumerable.Range(0, settings.GetColumnCount())
                .Select(i => new BoardStackReportColumnViewModel(settings.GetColumnName(i), settings.GetColumnVisible(i)))
                .ToList();
        }

        public bool GetUnitsInMils()
        {
            return settings.GetUnitsInMils();
        }

        /// <summary>
        /// Writes the columns in their new order.
        /// </summary>
        public void Save(IList<BoardStackReportColumnViewModel> columns, bool unitsInMils)
        {
            for (var i = 0; i < columns.Count; i++)
            {
                // The loop index is the column's new position; slots past columns.Count are left
                // unwritten.
                settings.SetColumn(i, columns[i].Name, columns[i].Show);
            }

            settings.SetUnitsInMils(unitsInMils);
        }
    }
}
