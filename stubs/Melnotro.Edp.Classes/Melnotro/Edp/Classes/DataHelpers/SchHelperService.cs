// Stand-in for the host's Melnotro.Edp.Classes.DataHelpers.SchHelperService: the schematic helper the panel registers.
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Edp.Classes.DataHelpers
{
    public class SchHelperService : ISchHelperService
    {
    }
}
