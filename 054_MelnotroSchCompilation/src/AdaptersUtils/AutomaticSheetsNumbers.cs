/*
 * Answers sheet-number queries from a map of schematic ids to sheet numbers and a fixed total,
 * both supplied at construction and never changed afterwards.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public class AutomaticSheetsNumbers : IAutomaticSheetsNumbers
    {
        public AutomaticSheetsNumbers(Dictionary<Layer2Id, int> sheetNumbers, int totalSheetsNumber)
        {
            this.sheetNumbers = sheetNumbers;
            this.totalSheetsNumber = totalSheetsNumber;
        }

        public int GetSheetNumber(string schematicUniqueId)
        {
            if (sheetNumbers.TryGetValue(new Layer2Id(schematicUniqueId), out int schematicNumber))
                return schematicNumber;

            // An id missing from the map yields int.MaxValue, which compares greater than any real
            // sheet number.
            return int.MaxValue;
        }

        public int GetTotalSheetsNumber()
        {
            return totalSheetsNumber;
        }

        private readonly Dictionary<Layer2Id, int> sheetNumbers;
        private readonly int totalSheetsNumber;
    }
}
