/*
 * Physical model view model that also lets the user pick an associated part for the drawing. The
 * part list is built once, on first read, from the first data object of the associated part
 * source. The chosen part is then passed to the physical model source on every drawing update, and
 * changing the selection alone triggers an update.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Collections;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    public class SchHarnessPhysicalModelWithAssociatedPartsSourceViewModel : SchHarnessPhysicalModelViewModelBase
    {

        private readonly IAssociatedPartSource associatedPartSource;
        private List<AssociatedPartsSelectorItem> associatedParts;
        private AssociatedPartsSelectorItem selectedAssociatedPart;

        public SchHarnessPhysicalModelWithAssociatedPartsSourceViewModel(SchPhysicalModelWrapper physicalModel, ISchPhysicalModelSource physicalModelSource, IAssociatedPartSource associatedPartSource)
            : base(physicalModel, physicalModelSource)
        {
            this.associatedPartSource = associatedPartSource;
        }

        /// <summary>
        /// Both getters build the list on first access, so reading either one alone is enough to
        /// find the current selection.
        /// </summary>
        public List<AssociatedPartsSelectorItem> AssociatedParts
        {
            get
            {
                InitializeAssociatedParts();
                return associatedParts;
            }
        }

        public AssociatedPartsSelectorItem SelectedAssociatedPart
        {
            get
            {
                InitializeAssociatedParts();
                return selectedAssociatedPart;
            }
            set
            {
                if (selectedAssociatedPart != value)
                {
                    selectedAssociatedPart = value;
                    // The empty setter causes a redraw that changes only the associated part,
                    // which UpdatePhysicalModel reads from this property.
                    this.ApplySettingsToLayoutDrawingAsync(() => { });
                }
            }
        }

        [HiddenWhenPlacing]
        public bool IsManaged => this.SelectedAssociatedPart?.AssociatedPartWrapper?.IsManaged == true;

        private void InitializeAssociatedParts()
        {
            // The list is built once and is not rebuilt when the source's parts change.
            if (this.associatedParts != null)
                return;

            this.associatedParts = new List<AssociatedPartsSelectorItem>();
            // Only the first data object's parts are listed. A null source, a null or empty data
            // object list, or null parts all yield no part entries.
            var owner = this.associatedPartSource?.DataObjects?.FirstOrDefault()?.AssociatedParts;
            // The cast lets the null-coalescing fall back to an empty sequence of the same type.
            foreach (var part in (IEnumerable<SchHarnessAssociatedPartWrapper>)owner ?? Enumerable.Empty<SchHarnessAssociatedPartWrapper>())
            {
                // Parts whose underlying part is null are skipped entirely, so they cannot be
                // selected.
                if (part.Part != null)
                {
                    var associatedPartsSelectorItem = new AssociatedPartsSelectorItem
                    {
                        AssociatedPartName = part.PartName,
                        AssociatedPartWrapper = part
                    };
                    this.associatedParts.Add(associatedPartsSelectorItem);
                    // If several parts share the model's unique id, the last one listed becomes
                    // the selection.
                    if (this.PhysicalModel != null && string.Equals(this.PhysicalModel.AssociatedPartUniqueId, part.Part.GetState_UniqueId()))
                    {
                        this.selectedAssociatedPart = associatedPartsSelectorItem;
                    }
                }
            }
            // The add entry is always last and has no wrapper, so choosing it sends a null part.
            this.associatedParts.Add(new AssociatedPartsSelectorItem { AssociatedPartName = Resources.PhysicalModelAddAssociatedPart });
            if (this.selectedAssociatedPart == null)
            {
                var item = new AssociatedPartsSelectorItem { AssociatedPartName = Resources.PhysicalModelNotSelectedText };
                // For example, with parts A and B and no match, the list becomes [not selected, A,
                // B, add] with "not selected" chosen. If B matches instead, the list is [A, B,
                // add] with B chosen.
                this.associatedParts.Insert(0, item);
                this.selectedAssociatedPart = item;
            }
        }

        protected override async Task<ISch_ImageParameter> UpdatePhysicalModel(ISch_ImageParameter imageParameter, Action datamodelSetter)
        {
            // Always passes true, unlike the numbered variant. The selected item's wrapper is null
            // for both placeholder entries.
            return await this.PhysicalModelSource.UpdatePhysicalModel(imageParameter, true, this.SelectedAssociatedPart.AssociatedPartWrapper, datamodelSetter);
        }

        public override void NotifyPropertiesChanged()
        {
            // The selection is raised before the base class raises the view settings.
            OnPropertyChanged(nameof(SelectedAssociatedPart));
            base.NotifyPropertiesChanged();
        }
    }
}
