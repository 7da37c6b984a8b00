// Stand-in for the program's Melnotro.Edp.Search.Common.View.Services.ServiceFactory: hands out the shared search services.
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Search.Common.Interfaces;

namespace Melnotro.Edp.Search.Common.View.Services
{
    public class ServiceFactory
    {
        public static ServiceFactory Instance { get; } = new ServiceFactory();

        public IDxpHelper DxpHelper { get; set; } = new NoCommandsDxpHelper();

        public IDxpHelper GetDxpHelper() => DxpHelper;

        private class NoCommandsDxpHelper : IDxpHelper
        {
            public IEnumerable<IDxpCommand> EnumCommandsByTreeName(string treeName) => Enumerable.Empty<IDxpCommand>();

            public void ResetCache()
            {
            }
        }
    }
}
