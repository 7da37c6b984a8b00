// Stand-in for the host's Melnotro.Edp.Interfaces.SchematicInterfaces.ISchematicComponent: a schematic component's post-import step.
namespace Melnotro.Edp.Interfaces.SchematicInterfaces
{
    public interface ISchematicComponent
    {
        void PostProcess_Import_FromUser(bool argAddDefaultParameters, bool argUpdateImplementations);
    }
}
