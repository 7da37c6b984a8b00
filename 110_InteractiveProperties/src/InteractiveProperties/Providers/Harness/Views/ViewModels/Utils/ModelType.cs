/*
 * Lists two model kinds, graphical and physical; GraphicalModel is zero and therefore the default
 * value.
 */
namespace InteractiveProperties.Providers.Harness.Views.ViewModels.Utils
{
    public enum ModelType
    {
        GraphicalModel,
        PhysicalModel
    }
}
