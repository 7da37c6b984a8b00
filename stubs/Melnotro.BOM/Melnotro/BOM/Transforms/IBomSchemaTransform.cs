// Stand-in for the host BOM engine's Melnotro.BOM.Transforms.IBomSchemaTransform: a step of the schema build.
using Melnotro.BOM.Schema;

namespace Melnotro.BOM.Transforms
{
    public interface IBomSchemaTransform
    {
        IBomSchema TransformSchema(IBomSchema schema);
    }
}
