/*
 * Holds the expander-state provider and event aggregator given once, and builds a new MainView on
 * each Create call with the caller's logger and embedded-mode flag. All views from one factory
 * share the same two dependencies.
 */
using RT_LoggerInterfaces;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    public class MainViewFactory : IMainViewFactory
    {
        private readonly IExpanderStateDataProvider expanderStateDataProvider;
        private readonly IEventAggregator eventAggregator;

        public MainViewFactory(IExpanderStateDataProvider expanderStateDataProvider, IEventAggregator eventAggregator)
        {
            this.expanderStateDataProvider = expanderStateDataProvider;
            this.eventAggregator = eventAggregator;
        }

        public MainView Create(ILogger logger, bool isEmbeddedMode)
        {
            return new MainView(expanderStateDataProvider, eventAggregator, logger, isEmbeddedMode);
        }
    }
}
