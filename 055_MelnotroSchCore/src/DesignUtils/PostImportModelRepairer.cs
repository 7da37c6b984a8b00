using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// Holds the sheet it was built for; no members act on it.
    /// </summary>
    public class PostImportModelRepairer
    {
        private readonly ISchDataSheet sheet;

        public PostImportModelRepairer(ISchDataSheet sheet)
        {
            this.sheet = sheet;
        }
    }
}
