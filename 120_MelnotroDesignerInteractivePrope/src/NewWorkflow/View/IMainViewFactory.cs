using RT_LoggerInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// Creates the panel's main view of the new workflow.
    /// </summary>
    public interface IMainViewFactory
    {
        MainView Create(ILogger logger, bool isEmbeddedMode);
    }
}
