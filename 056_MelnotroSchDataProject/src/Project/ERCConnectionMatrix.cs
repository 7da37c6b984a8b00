using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Interfaces;
using RT_Workspace;

namespace Melnotro.Sch.Data.Project.Project
{
    /// <summary>
    /// The report level for each pair of connection kinds: one line a row kind, one letter a column
    /// kind, in the order of the connection codes: N no report, W warning, E error, F fatal.
    /// </summary>
    public class ERCConnectionMatrix : IERCConnectionMatrix
    {
        private List<string> rows = new List<string>();

        public void ParseFromStrings(List<string> lines)
        {
            rows = lines;
        }

        public TErrorLevel ErrorLevel(TConnectionCode row, TConnectionCode col)
        {
            int rowIndex = (int)row, colIndex = (int)col;
            if (rowIndex >= rows.Count || colIndex >= rows[rowIndex].Length)
                return TErrorLevel.eErrorLevel_NoReport;

            switch (char.ToUpperInvariant(rows[rowIndex][colIndex]))
            {
                case 'W':
                    return TErrorLevel.eErrorLevel_Warning;
                case 'E':
                    return TErrorLevel.eErrorLevel_Error;
                case 'F':
                    return TErrorLevel.eErrorLevel_Fatal;
                default:
                    return TErrorLevel.eErrorLevel_NoReport;
            }
        }
    }
}
