// Stand-in for the host BOM engine's Melnotro.BOM.BomCompareManager: a manager comparing two managers.
using System.Collections.Generic;

namespace Melnotro.BOM
{
    public class BomCompareManager : IBomManager, IBomCompareManagers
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

        public IBomManager SourceBomManager => SourceManager;

        public IBomManager TargetBomManager => TargetManager;

        /// <summary>Changed rows are the target's (see BomComparer), so the target is the diff.</summary>
        public IBomManager DiffManager => TargetManager;

        public Repository.IBomRepository Repository => TargetManager.Repository;

        public IBomManagerOptions Options => TargetManager.Options;

        public Schema.IBomSchema Schema => TargetManager.Schema;

        public IEnumerable<string> Variants => TargetManager.Variants;

        /// <summary>Per variant: rows only in the target, only in the source, or changed in the compare parameters.</summary>
        public IEnumerable<Schema.IBomDifference> Differences =>
            new Schema.BomComparer((Schema.IComparableBom)TargetManager.Schema, (Schema.IComparableBom)SourceManager.Schema, CompareParameters).GetDifference();
    }
}
