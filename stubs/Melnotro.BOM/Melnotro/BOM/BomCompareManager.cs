// Stand-in for the host BOM engine's Melnotro.BOM.BomCompareManager: a manager comparing two managers.
using System.Collections.Generic;

namespace Melnotro.BOM
{
    public class BomCompareManager : IBomManager
    {
        public BomCompareManager(IBomManager targetManager, IBomManager sourceManager, IEnumerable<string> compareParameters)
        {
            TargetManager = targetManager;
            SourceManager = sourceManager;
            CompareParameters = compareParameters;
        }

        public IBomManager TargetManager { get; }

        public IBomManager SourceManager { get; }

        public IEnumerable<string> CompareParameters { get; }
    }
}
