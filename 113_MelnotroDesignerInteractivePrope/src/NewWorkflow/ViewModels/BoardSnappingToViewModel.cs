/*
 * Exposes three independent on/off switches for whether the cursor snaps to grids, guides or axes.
 * Each switch maps to one snapping-entity flag on the document's cursor snap options. The options
 * are fetched once from the first data object at construction and cleared on release. Each setter
 * writes its single flag inside the document's WithoutModify domain-method wrapper, then notifies
 * only its own property. No other view model depends on these switches.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardSnappingToViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>
    {
        public BoardSnappingToViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects) : base(dataObjects)
        {
            cursorSnapOptions = FirstObjectUnchecked.GetCursorSnapOptions();
        }

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Only the captions are searchable here, not the current on/off states.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.Grids;
            yield return Properties.Resources.Guides;
            yield return Properties.Resources.Axes;
        }

        public override string PropAutomationId => "BoardSnappingTo";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            // Once cleared, all three getters read false.
            cursorSnapOptions = null;
        }

        #region Overrides of ChangeNotifierBase

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        #endregion

        public bool SnappingToGrids
        {
            // The null-conditional guards against use after release, and false is the fallback.
            get => cursorSnapOptions?.GetState_SnappingEntity(TSnappingEntity.eSnappingEntity_Grid) ?? false;
            set
            {
                // Only this entity's flag is written, and the other two are left as they are.
                FirstObjectUnchecked.InvokeDomainMethod_WithoutModify(() =>
                {
                    cursorSnapOptions.SetState_SnappingEntity(TSnappingEntity.eSnappingEntity_Grid, value);
                });

                OnPropertyChanged(nameof(SnappingToGrids));

                InvokeNotifyDependentProperties();
            }
        }

        public bool SnappingToGuides
        {
            get => cursorSnapOptions?.GetState_SnappingEntity(TSnappingEntity.eSnappingEntity_Guide) ?? false;
            set
            {
                FirstObjectUnchecked.InvokeDomainMethod_WithoutModify(() =>
                {
                    cursorSnapOptions.SetState_SnappingEntity(TSnappingEntity.eSnappingEntity_Guide, value);
                });

                OnPropertyChanged(nameof(SnappingToGuides));

                InvokeNotifyDependentProperties();
            }
        }

        public bool SnappingToAxes
        {
            // Axis snapping follows the same read and write pattern as grids and guides, with the
            // axis entity.
            get => cursorSnapOptions?.GetState_SnappingEntity(TSnappingEntity.eSnappingEntity_Axis) ?? false;
            set
            {
                FirstObjectUnchecked.InvokeDomainMethod_WithoutModify(() =>
                {
                    cursorSnapOptions.SetState_SnappingEntity(TSnappingEntity.eSnappingEntity_Axis, value);
                });

                OnPropertyChanged(nameof(SnappingToAxes));

                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// Shared by all three properties, and set in the constructor before any getter runs.
        /// </summary>
        private PCBInterfaces.IPCB_CursorSnapOptions cursorSnapOptions;
    }
}
