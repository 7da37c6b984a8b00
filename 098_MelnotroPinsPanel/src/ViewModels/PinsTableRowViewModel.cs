/*
 * Serves one schematic pin as a table row: fixed pin properties read straight from the pin, and
 * one pads cell per pads column, found through the parent by column id. Writing a cell only stores
 * the text as dirty and tells the parent. The parent later reports back through OnVerified with
 * the column's errors, or through OnCommitted, which drops the dirty text so the cell shows the
 * model again. Both raise a change for every indexer cell.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.PinsPanel.Model;
using Rt_Schematic;

namespace Melnotro.PinsPanel.ViewModels
{
    /// <summary>
    /// One pin of the table; a pads cell holds the text being edited until the whole column is committed.
    /// </summary>
    public class PinsTableRowViewModel : NotifyPropertyChangedBase
    {
        private readonly PinsTableViewModel parent;
        private readonly ISch_Pin pin;
        private readonly Dictionary<PadsColumn, string> dirtyPads = new Dictionary<PadsColumn, string>();
        private readonly Dictionary<PadsColumn, IList<string>> errors = new Dictionary<PadsColumn, IList<string>>();

        public PinsTableRowViewModel(PinsTableViewModel parent, ISch_Pin pin)
        {
            this.parent = parent;
            this.pin = pin;
        }

        public string PinName => pin.GetState_Name();

        public string PinDesignator => pin.GetState_Designator();

        public string PinType => pin.GetState_Electrical().ToString();

        public string PartNumber => pin.GetState_OwnerPartId().ToString();

        public int PinOrPkgLength => pin.GetState_PinPackageLength();

        public double PropagationDelay => pin.GetState_PropagationDelay();

        /// <summary>
        /// The pads of the column with this id; setting them validates and commits the column.
        /// </summary>
        public string this[string columnId]
        {
            get
            {
                var column = parent.GetPadsColumn(columnId);
                if (column == null)
                {
                    return null;
                }

                // Dirty text wins over the model, so the cell keeps showing what was typed until
                // the column is committed.
                return dirtyPads.TryGetValue(column, out var text)
                    ? text
                    : PinMapAsString.EncodePads(column.Model.GetPads(PinDesignator));
            }
            set
            {
                var column = parent.GetPadsColumn(columnId);
                if (column == null)
                {
                    return;
                }

                // A null entry is kept as an empty string, so clearing a cell still counts as an
                // edit.
                dirtyPads[column] = value ?? "";
                parent.OnPinMappingTextAssigned(column, PinDesignator);
            }
        }

        public IEnumerable<string> ParsPadsDirty(PadsColumn column)
        {
            // Gives the pads the column sees for this pin: the decoded dirty text if the cell was
            // edited, otherwise the model's pads for this pin's designator.
            return dirtyPads.TryGetValue(column, out var text)
                ? PinMapAsString.DecodePads(text).ToList()
                : column.Model.GetPads(PinDesignator);
        }

        /// <summary>
        /// A column with no errors gives a new empty list that is not stored.
        /// </summary>
        public IList<string> GetErrors(PadsColumn column) =>
            errors.TryGetValue(column, out var list) ? list : new List<string>();

        public void OnCommitted(PadsColumn column)
        {
            dirtyPads.Remove(column);
            errors.Remove(column);
            OnPropertyChanged("Item[]");
        }

        public void OnVerified(PadsColumn column, IList<string> columnErrors)
        {
            errors[column] = columnErrors;
            OnPropertyChanged("Item[]");
        }
    }
}
