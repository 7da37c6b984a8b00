/*
 * Maps three snap-on-layers modes, Off, Current Layer and All Layers, onto flags of the document's
 * cursor snap options. The options object is fetched once from the first data object and cleared
 * on release. Reads are derived from two flags, while writes set three flags together inside the
 * document's WithoutModify domain-method wrapper. Each write then notifies the object-snapping
 * view model, which is listed as a dependent.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardSnapOnLayersViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>
    {
        public BoardSnapOnLayersViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects) : base(dataObjects)
        {
            cursorSnapOptions = FirstObjectUnchecked.GetCursorSnapOptions();
        }

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.Snapping;

            yield return Properties.Resources.AllLayers;
            yield return Properties.Resources.CurrentLayer;
            yield return Properties.Resources.Off;
        }

        public override string PropAutomationId => "BoardSnapOnLayers";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            // With the options cleared, the getter reports SnapOff.
            cursorSnapOptions = null;
        }

        #region Overrides of ChangeNotifierBase

        public override Guid[] DependentPropertiesIds => BoardSnapOnLayersDependentPropertyIds;

        #endregion

        public SnapToObjectsMode SnapToObjects
        {
            get
            {
                // A disabled electrical grid means Off, whatever the all-layers flag holds.
                if (cursorSnapOptions == null || !cursorSnapOptions.GetState_ElectricalGridEnabled())
                {
                    return SnapToObjectsMode.SnapOff;
                }

                if (!cursorSnapOptions.GetState_ElectricalGridUseAllLayers())
                {
                    return SnapToObjectsMode.CurrentLayer;
                }

                return SnapToObjectsMode.AllLayers;
            }
            set
            {
                // For example, CurrentLayer sets grid and object-guide snapping on and all-layers
                // off, and SnapOff turns all three flags off. The object-guide flag is written
                // here but never read by the getter.
                FirstObjectUnchecked.InvokeDomainMethod_WithoutModify(() =>
                {
                    cursorSnapOptions.SetState_ElectricalGridEnabled(value != SnapToObjectsMode.SnapOff);
                    cursorSnapOptions.SetState_ObjectGuideSnapEnabled(value != SnapToObjectsMode.SnapOff);
                    cursorSnapOptions.SetState_ElectricalGridUseAllLayers(value == SnapToObjectsMode.AllLayers);
                });

                OnPropertyChanged(nameof(SnapToObjects));
                
                // The dependent's id is in BoardSnapOnLayersDependentPropertyIds, so the
                // object-snapping options refresh after a mode change.
                InvokeNotifyDependentProperties();
            }
        }

        private PCBInterfaces.IPCB_CursorSnapOptions cursorSnapOptions;
        /// <summary>
        /// Dependents are identified by their view model type's GUID.
        /// </summary>
        private static readonly Guid[] BoardSnapOnLayersDependentPropertyIds = { typeof(BoardObjectsForSnappingViewModel).GUID };
    }
}
