// Stand-in for the host's Melnotro.Edp.Classes.DataHelpers.SchHelperService: the schematic helper the panel registers.
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Edp.Classes.DataHelpers
{
    public class SchHelperService : ISchHelperService
    {
        /// <summary>The harness types defined in the document's project; the stand-in's projects define none.</summary>
        public System.Collections.Generic.IEnumerable<object> GetHarnessListFromProject(string documentPath)
        {
            return new object[0];
        }
    }
}
