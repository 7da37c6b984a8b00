// Stand-in for the analyzer engine's PDNAnalyzer.Data.CsvViaResultItem: a via's row of the solver's via results.
using PDNA.DataModel;

namespace PDNAnalyzer.Data
{
    public class CsvViaResultItem : ViaResult
    {
        public int HoleDiameter => ViaSize;
    }
}
