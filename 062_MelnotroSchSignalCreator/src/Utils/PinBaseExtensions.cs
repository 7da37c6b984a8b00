using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;

namespace Melnotro.Sch.SignalCreator.Utils
{
    /// <summary>
    /// Lookups over the pins a connection joins.
    /// </summary>
    public static class PinBaseExtensions
    {
        /// <summary>
        /// True when any of the pins is a repeat sheet entry; the indexes are then the repeat
        /// values of the channels of those entries' sheet symbols (e.g. 1 to 4 for
        /// "Repeat(U,1,4)"), each once.
        /// </summary>
        public static bool IsConnectedToRepeatSheetEntries(this IEnumerable<PinBase> pins, out IReadOnlyList<int> repeatSheetEntryIndexes)
        {
            var indexes = new List<int>();
            bool isConnected = false;
            foreach (SheetEntry sheetEntry in pins.OfType<SheetEntry>().Where(sheetEntry => sheetEntry.IsRepeat()))
            {
                isConnected = true;
                if (sheetEntry.OwnerObject is SheetSymbol sheetSymbol)
                {
                    indexes.AddRange(RepeatsNames.Create(sheetSymbol.GetDesignator()).Values.Where(value => !indexes.Contains(value)));
                }
            }

            repeatSheetEntryIndexes = indexes;
            return isConnected;
        }
    }
}
