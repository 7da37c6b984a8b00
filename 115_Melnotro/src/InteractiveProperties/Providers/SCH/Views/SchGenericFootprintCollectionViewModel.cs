/*
 * Blocks reloads through a flag setter supplied by the caller while the current footprint changes,
 * then passes the new current footprint to a callback. The flag is set before the base handler and
 * the callback run. It is cleared in a finally block, so a callback that throws still turns
 * reloads back on.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using System;

namespace InteractiveProperties.Providers.SCH.Views
{
    public class SchGenericFootprintCollectionViewModel : SchFootprintCollectionViewModel
    {
        private readonly Action<ISchFootprint> onCurrentFootprintChanged;

        private readonly Action<bool> setBlockReloadValue;
        /// <summary>
        /// Both delegates are stored as given with no null check, and both are called on every
        /// current-item change.
        /// </summary>
        public SchGenericFootprintCollectionViewModel(IFootprintsCollectionSource viewModel, Action<ISchFootprint> onCurrentFootprintChanged, Action<bool> setBlockReloadValue,IViewRepresentationService viewRepresentationService,IAnalyticsService analyticsService) : base(viewModel,viewRepresentationService, analyticsService)
        {
            this.onCurrentFootprintChanged = onCurrentFootprintChanged;
            this.setBlockReloadValue = setBlockReloadValue;
        }
        protected override void OnCurrentItemChanged()
        {
            try
            {
                setBlockReloadValue(true);
                base.OnCurrentItemChanged();
                onCurrentFootprintChanged(CurrentItem);
            }
            finally
            {
                setBlockReloadValue(false);
            }
        }
    }
}
