/*
 * Tracks two feature flags for the component search panel, both computed from the owner's current
 * category context and raised as change notifications. Nothing here watches the context, so the
 * owner must call the update methods whenever its context changes.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
using Melnotro.Edp.ComponentSearch.View.ViewModels;

namespace Melnotro.Edp.ComponentSearch.View.Features
{
    /// <summary>
    /// What the current context supports: where-used needs an online managed source.
    /// </summary>
    public class ComponentSearchFeatureSupportViewModel : NotifyPropertyChangedBase
    {
        private readonly ComponentSearchViewModel owner;
        private bool isWhereUsedAvailable;
        private bool isServerSource;

        public ComponentSearchFeatureSupportViewModel(ComponentSearchViewModel owner)
        {
            this.owner = owner;
        }

        public bool IsWhereUsedAvailable
        {
            get => isWhereUsedAvailable;
            private set => Set(ref isWhereUsedAvailable, value);
        }

        public bool IsServerSource
        {
            get => isServerSource;
            private set => Set(ref isServerSource, value);
        }

        public void UpdateWhereUsedAvailability()
        {
            var context = owner.CurrentCategoryContext;
            // A missing context counts as unavailable; IsOnline is true for any source that is not
            // a server source, so a managed non-server source also qualifies.
            IsWhereUsedAvailable = context != null && context.IsManaged && context.IsOnline;
        }

        /// <summary>
        /// With no context the type test fails and the flag becomes false.
        /// </summary>
        public void UpdateFeatureInfo() => IsServerSource = owner.CurrentCategoryContext?.SearchSource is IServerSearchSource;
    }
}
