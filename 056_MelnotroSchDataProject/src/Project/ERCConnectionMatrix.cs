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

        public ERCConnectionMatrix()
        {
        }

        /// <summary>
        /// A copy whose levels change apart from the source's; no source gives an empty matrix.
        /// </summary>
        public ERCConnectionMatrix(ERCConnectionMatrix other)
        {
            if (other != null)
                rows = new List<string>(other.rows);
        }

        public void ParseFromStrings(List<string> lines)
        {
            rows = lines;
        }

        /// <summary>
        /// Writes the level's letter at the pair, growing the rows with N (no report) as needed.
        /// </summary>
        public void SetErrorLevel(TConnectionCode row, TConnectionCode col, TErrorLevel errorLevel)
        {
            int rowIndex = (int)row, colIndex = (int)col;
            while (rows.Count <= rowIndex)
                rows.Add(string.Empty);
            char[] letters = rows[rowIndex].PadRight(colIndex + 1, 'N').ToCharArray();
            switch (errorLevel)
            {
                case TErrorLevel.eErrorLevel_Warning:
                    letters[colIndex] = 'W';
                    break;
                case TErrorLevel.eErrorLevel_Error:
                    letters[colIndex] = 'E';
                    break;
                case TErrorLevel.eErrorLevel_Fatal:
                    letters[colIndex] = 'F';
                    break;
                default:
                    letters[colIndex] = 'N';
                    break;
            }
            rows[rowIndex] = new string(letters);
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
