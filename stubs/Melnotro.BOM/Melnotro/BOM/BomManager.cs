// Stand-in for the host BOM engine's Melnotro.BOM.BomManager: a manager over one repository.
using System.Collections.Generic;
using Melnotro.BOM.Repository;
using Melnotro.BOM.Schema;
using Melnotro.BOM.Transforms;

namespace Melnotro.BOM
{
    public class BomManager : IBomManager
    {
        private IBomSchema schema;

        public BomManager(IBomRepository repository)
        {
            Repository = repository;
        }

        public IBomRepository Repository { get; }

        public BomManagerOptions Options { get; } = new BomManagerOptions();

        IBomManagerOptions IBomManager.Options => Options;

        /// <summary>The rows read from the repository; the engine's transforms run on a schema as it is set.</summary>
        public IBomSchema Schema
        {
            get => schema;
            set => schema = TotalsTransform.Default.TransformSchema(SystemParametersTransform.Default.TransformSchema(value));
        }

        public IEnumerable<string> Variants => Repository?.Variants ?? new List<string>();
    }
}
