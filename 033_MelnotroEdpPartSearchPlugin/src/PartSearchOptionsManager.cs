/*
 * Options manager that only passes the fixed server name "PartSearchSettings" to its base class.
 */
using Melnotro.Edp.Search.Common.X2.Options;

namespace Melnotro.Edp.PartSearch.Plugin
{
    internal class PartSearchOptionsManager : BaseOptionsManager
    {
        private const string ServerName = "PartSearchSettings";

        public PartSearchOptionsManager()
            : base(ServerName)
        {
        }
    }
}
