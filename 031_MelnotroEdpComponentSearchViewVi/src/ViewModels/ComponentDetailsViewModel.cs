/*
 * Holds the state of the details area: the aspects shown, the selected components and the details
 * settings. A counter marks nested context updates. Settings are loaded and saved through an
 * options manager that is set after construction. Until it is set, loading falls back to defaults
 * and saving does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings;
using Melnotro.Edp.ComponentSearch.View.ViewModels.ComponentDetailsAspects;
using Melnotro.Edp.Search.Common.View.ViewModels.Details;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// The details area: the aspects of the selected components. While the context is being
    /// updated the selection it shows is kept as it was.
    /// </summary>
    public class ComponentDetailsViewModel : NotifyPropertyChangedBase
    {
        private int contextUpdateCount;

        public List<ModelPreviewsAspect> Aspects { get; } = new List<ModelPreviewsAspect> { new ModelPreviewsAspect() };
        public List<ComponentViewModel> SelectedComponents { get; } = new List<ComponentViewModel>();
        public bool IsContextUpdating => contextUpdateCount > 0;

        /// <summary>
        /// Each selected row becomes a selection info keyed by its item GUID, kept in selection
        /// order.
        /// </summary>
        public IList<GridItemSelectionInfo> GetSelectedItemsInfo() => SelectedComponents.Select(c => new GridItemSelectionInfo(c.Component.ItemGuid)).ToList();

        public void BeginContextUpdate() => contextUpdateCount++;

        public void EndContextUpdate()
        {
            // The counter never drops below zero, so an extra EndContextUpdate call has no effect.
            if (contextUpdateCount > 0)
            {
                contextUpdateCount--;
            }
        }

        public IComponentSearchOptionsManager OptionsManager { get; set; }
        public ComponentDetailsSettings Settings { get; private set; } = new ComponentDetailsSettings();

        public void ReloadSettings()
        {
            Settings = OptionsManager?.LoadComponentDetailsSettings() ?? new ComponentDetailsSettings();
            // Settings has a private setter that raises no notification, so the change is raised
            // here explicitly.
            OnPropertyChanged(nameof(Settings));
        }

        public void SaveComponentDetailsSettings() => OptionsManager?.SaveComponentDetailsSettings(Settings);
    }
}
