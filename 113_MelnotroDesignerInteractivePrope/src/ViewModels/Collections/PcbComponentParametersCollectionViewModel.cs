using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using InteractiveProperties.LibraryMigrator.View.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Collections
{
    /// <summary>
    /// Grid editor of the selected components' parameters. One component shows its own list; a
    /// multi-selection shows the parameters every component holds, one row a name, and an edit of
    /// a row reaches each component's parameter of that name. Rows are added to and deleted from
    /// every selected component in one update.
    /// </summary>
    public class PcbComponentParametersCollectionViewModel : BaseWrapperGroupEditCollectionViewModel<PcbParameterWrapperCollection, IPcbParameter>
    {
        private readonly PcbComponentViewModel componentViewModel;
        private readonly IAnalyticsService analyticsService;

        public PcbComponentParametersCollectionViewModel(PcbComponentViewModel viewModel, IAnalyticsService analyticsService)
            : base(viewModel)
        {
            componentViewModel = viewModel;
            this.analyticsService = analyticsService;
        }

        private IEnumerable<PcbComponentDataObject> Components => componentViewModel.DataObjects ?? Enumerable.Empty<PcbComponentDataObject>();

        /// <summary>
        /// The next read of Items takes the components' current parameters.
        /// </summary>
        public void ReloadParameters() => RefreshItems();

        protected override PcbParameterWrapperCollection GetItems() =>
            Components.FirstOrDefault()?.Parameters;

        protected override PcbParameterWrapperCollection GetMergedItems()
        {
            var components = Components.ToList();
            var lists = components.Select(c => c.GetParameters().ToList()).ToList();
            var rows = lists.FirstOrDefault()?
                .Select(p => new ParameterGroup(lists.Select(l => l.FirstOrDefault(o => o.Name == p.Name)).ToList()))
                .Where(g => g.Wrappers.All(w => w != null))
                .ToList();
            return new PcbParameterWrapperCollection(components, rows ?? new List<ParameterGroup>(), ViewModel);
        }

        protected override object AddItem()
        {
            string name = null;
            ExecuteTrasactChanges(() =>
            {
                foreach (var component in Components.ToList())
                {
                    name = component.AddParameter()?.GetName() ?? name;
                }
            });
            analyticsService?.ReportPropertyValueChanged(ViewModel, PcbComponentViewModel.ParametersPropertyName);
            RefreshItems();
            return name;
        }

        // A multi-selection's rows are no wrappers of their own: a row is kept by its name.
        protected override string GetSelectedItemKey(IPcbParameter item) => item.Name;

        protected override IPcbParameter GetNewItem(object itemParam) =>
            itemParam == null ? null : Items?.FirstOrDefault(p => Equals(p.Name, itemParam));

        /// <summary>
        /// The parameter wrappers can't remove themselves, so each selected row's name is removed
        /// from every selected component.
        /// </summary>
        protected override void DeleteItem(object param)
        {
            if (!(param is IEnumerable<SelectedGridItem> segments))
            {
                return;
            }
            var names = segments.Select(s => (s.Item as IPcbParameter)?.Name).Where(n => n != null).Distinct().ToList();
            try
            {
                IsChanging = true;
                ExecuteTrasactChanges(() =>
                {
                    foreach (var component in Components.ToList())
                    {
                        names.ForEach(component.RemoveParameter);
                    }
                });
            }
            finally
            {
                IsChanging = false;
            }
            analyticsService?.ReportPropertyValueChanged(ViewModel, PcbComponentViewModel.ParametersPropertyName);
            RefreshItems();
        }

        /// <summary>
        /// One row of a multi-selection: the parameters of one name, one a component.
        /// </summary>
        private sealed class ParameterGroup : IPcbParameter
        {
            public ParameterGroup(IReadOnlyList<IPcbParameter> wrappers)
            {
                Wrappers = wrappers;
            }

            public IEnumerable<IPcbParameter> Wrappers { get; }

            private IPcbParameter First => Wrappers.First();

            public string Name
            {
                get => First.Name;
                set => ForEach(w => w.Name = value);
            }

            public string Value
            {
                get => Wrappers.Select(w => w.Value).Distinct().Count() == 1 ? First.Value : null;
                set => ForEach(w => w.Value = value);
            }

            public string Source => First.Source;

            public int SelectionKey => First.SelectionKey;

            public void Remove()
            {
            }

            public void NotifyPropertiesChanged() => ForEach(w => w.NotifyPropertiesChanged());

            private void ForEach(Action<IPcbParameter> action)
            {
                foreach (var wrapper in Wrappers)
                {
                    action(wrapper);
                }
            }
        }
    }
}
