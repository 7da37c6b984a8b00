using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using InteractiveProperties.LibraryMigrator.View.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Collections
{
    /// <summary>
    /// Grid editor of a library footprint's parameters. Rows come from the footprint view model;
    /// adding and deleting go through it, and ParametersCollectionModified tells it to rebuild the
    /// parameters from the footprint.
    /// </summary>
    public class PcbFootprintParametersCollectionViewModel : BaseWrapperGroupEditCollectionViewModel<PcbParameterWrapperCollection, IPcbParameter>
    {
        private readonly LibraryFootprintViewModel footprintViewModel;

        public PcbFootprintParametersCollectionViewModel(PcbLibraryViewModel viewModel, LibraryFootprintViewModel footprintViewModel)
            : base(viewModel)
        {
            this.footprintViewModel = footprintViewModel;
        }

        public event EventHandler ParametersCollectionModified;

        public void ReloadParameters() => footprintViewModel.ReloadParameters();

        protected override PcbParameterWrapperCollection GetItems() => footprintViewModel.Parameters;

        // A library document shows one footprint, so the merged view is the footprint's own list.
        protected override PcbParameterWrapperCollection GetMergedItems() => GetItems();

        protected override object AddItem()
        {
            PcbParameterInterfaceWrapper added;
            footprintViewModel.BeginUpdate();
            try
            {
                added = footprintViewModel.AddParameter();
            }
            finally
            {
                footprintViewModel.EndUpdate();
            }
            ParametersCollectionModified?.Invoke(this, EventArgs.Empty);
            return added?.Name;
        }

        protected override IPcbParameter GetNewItem(object itemParam) =>
            itemParam == null ? null : Items?.FirstOrDefault(p => Equals(p.Name, itemParam));

        /// <summary>
        /// Rows are deleted from the highest index down, so the lower indices still point at their
        /// parameters.
        /// </summary>
        protected override void DeleteItem(object param)
        {
            if (!(param is IEnumerable<SelectedGridItem> segments))
            {
                return;
            }
            footprintViewModel.BeginUpdate();
            try
            {
                foreach (var index in segments.Select(s => s.Index).Distinct().OrderByDescending(i => i))
                {
                    footprintViewModel.DeleteParameter(index);
                }
            }
            finally
            {
                footprintViewModel.EndUpdate();
            }
            ParametersCollectionModified?.Invoke(this, EventArgs.Empty);
            RefreshItems();
        }
    }
}
