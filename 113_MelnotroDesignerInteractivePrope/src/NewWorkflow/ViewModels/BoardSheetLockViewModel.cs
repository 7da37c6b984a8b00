/*
 * Exposes the lock state of one PCB document's sheet as a check box. The constructor accepts
 * exactly one document and caches its sheet. Toggling the box writes the lock directly on the
 * sheet, then raises Value and notifies the sheet coordinate, width and height view models. The
 * coordinate and height view models read the same lock to decide whether they are read-only.
 * Without a sheet the box reads unchecked.
 */
#nullable enable

using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardSheetLockViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>, ISimpleCheckBoxPropertyViewModel, IPropertyViewModelBase
    {
        private IPCB_Sheet? pcbSheet;
        /// <summary>
        /// Types to refresh after the lock changes. The coordinate and height view models become
        /// read-only while the lock is set.
        /// </summary>
        private static readonly Guid[] DependentPropertiesIdsStatic = new[]
        {
            typeof(BoardSheetCoordinatesViewModel).GUID,
            typeof(BoardSheetWidthViewModel).GUID,
            typeof(BoardSheetHeightViewModel).GUID
        };

        /// <summary>
        /// Zero or several documents throw, so FirstObjectUnchecked is the only document.
        /// </summary>
        public BoardSheetLockViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects) : base(dataObjects)
        {
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("documents cannot be multi-selected");
            }
            this.pcbSheet = FirstObjectUnchecked.GetPcbSheet();
        }

        public override void Update()
        {
            this.OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
        }

        public override string PropAutomationId => "BoardSheetLock";

        public override void ReleaseDataObjects()
        {
            this.pcbSheet = null;
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertiesIdsStatic;

        public string Name => Resources.GetSizeFromSheetLayer;

        public bool Value
        {
            // A missing or released sheet reads as unlocked.
            get => this.pcbSheet?.GetState_LockSheet() ?? false;
            set
            {
                // Requires a cached sheet. Unlike the coordinate and height setters, this write is
                // not wrapped in InvokeDomainMethod.
                this.pcbSheet!.SetState_LockSheet(value);
                this.OnPropertyChanged(nameof(Value));
                // Dependents are notified after the write, so their read-only state reflects the
                // new lock.
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// A single document never has a mixed lock value, so it is always defined.
        /// </summary>
        public bool ValueIsDefined => true;
    }
}
