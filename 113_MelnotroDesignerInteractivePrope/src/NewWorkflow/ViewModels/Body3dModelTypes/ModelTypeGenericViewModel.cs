/*
 * Edits the generic 3D body model settings, applying each change to every selected body at once:
 * X/Y/Z rotation, standoff height, where the model comes from, its file, and its vault link. Each
 * numeric property follows the same path. The setter or a step command builds a queue with one new
 * value per data object. A private Set method hands that queue to UpdateWithStrategy and then
 * raises change notifications for the display string and its IsDefined flag. A
 * VaultSourceViewModel, given this instance as its IVaultSource, is refreshed at construction and
 * on every Update.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.PCB;
using RT_PCB;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Input;
using System.Threading;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes
{
    internal class ModelTypeGenericViewModel : ModelTypeContainerViewModel, IVaultSource
    {
        /// <summary>
        /// Wires each step, file and disk command to its private handler. It then creates the vault
        /// source and starts its first load, so vault fields can fill before any Update call.
        /// </summary>
        public ModelTypeGenericViewModel(
            Body3dModelTypesViewModel owner, 
            SmartNumericDoubleConverter doubleConverter,
            LengthValueConverter lengthFormatter,
            PcbPropertiesSharedData propertiesSharedData,
            IColorService colorService,
            IVaultHelperService vaultHelperService) 
            : base(owner, doubleConverter, lengthFormatter, propertiesSharedData)
        {
            OnDecreaseRotationXCommand = new SimpleCommand(OnDecreaseRotationX);
            OnIncreaseRotationXCommand = new SimpleCommand(OnIncreaseRotationX);
            OnDecreaseRotationYCommand = new SimpleCommand(OnDecreaseRotationY);
            OnIncreaseRotationYCommand = new SimpleCommand(OnIncreaseRotationY);
            OnDecreaseRotationZCommand = new SimpleCommand(OnDecreaseRotationZ);
            OnIncreaseRotationZCommand = new SimpleCommand(OnIncreaseRotationZ);

            OnDecreaseModelStandoffHeightCommand = new SimpleCommand(OnDecreaseModelStandoffHeight);
            OnIncreaseModelStandoffHeightCommand = new SimpleCommand(OnIncreaseModelStandoffHeight);

            OpenModelFileCommand = new SimpleCommand(OpenModelFile);
            SelectModelFileCommand = new SimpleCommand(SelectModelFile);
            UpdateModelFromDiskCommand = new SimpleCommand(UpdateModelFromDisk);

            // The vault view model reads revisions through ItemRevisions and brackets edits with
            // BeginUpdate/EndUpdate on this instance.
            VaultSource = new VaultSourceViewModel(this, "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628", colorService, vaultHelperService);
            UpdateVaultSource();
        }

        /// <summary>
        /// Refreshes command availability first, then starts an async load. The load is not awaited
        /// and cannot be cancelled, so it may still be running after this method returns.
        /// </summary>
        private void UpdateVaultSource()
        {
            VaultSource.RaiseCommandCanExecuteChanged();
            VaultSource.LoadDataAsync(CancellationToken.None);
        }

        /// <summary>
        /// The base refresh runs first, so the vault reload sees the current data objects.
        /// </summary>
        public override void Update()
        {
            base.Update();
            UpdateVaultSource();
        }

        /// <summary>
        /// Gives the property-grid search its terms: labels, current value strings and, depending
        /// on the source, either vault details or file details. When ModelSource is undefined,
        /// IsModelSourceVault is false, so the file terms are the ones included.
        /// </summary>
        public override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Body3d_RotationX;
            yield return Resources.Body3d_RotationY;
            yield return Resources.Body3d_RotationZ;
            yield return Resources.Body3d_ModelStandoffHeight;

            yield return Resources.Body3d_Source;
            if (this.IsModelSourceVault)
            {
                yield return Common.Views.Properties.Resources.Controls_VaultSource_Choose_;
                yield return Common.Views.Properties.Resources.Controls_VaultSource_ItemRevision;
                yield return Common.Views.Properties.Resources.Controls_VaultSource_Vault;
                yield return Common.Views.Properties.Resources.Controls_VaultSource_ShowInExplorer;
                yield return Common.Views.Properties.Resources.Controls_VaultSource_Details;
                yield return Common.Views.Properties.Resources.Controls_VaultSource_RevisionState;
                yield return Common.Views.Properties.Resources.Controls_VaultSource_UpdatingStatus_;
                yield return Common.Views.Properties.Resources.Controls_VaultSource_Update;
                yield return Common.Views.Properties.Resources.Controls_VaultSource_UpdateToLatestRevision;
                yield return this.VaultSource.VaultHrid;
                yield return this.VaultSource.RevisionId;
                yield return this.VaultSource.RevisionHrid;
                yield return this.VaultSource.RevisionStatus;
                yield return this.VaultSource.RevisionDetails;
                yield return this.VaultSource.RevisionState;
            }

            yield return RotationXString;
            yield return RotationYString;
            yield return RotationZString;
            yield return ModelStandoffHeightString;

            if (!this.IsModelSourceVault)
            {
                yield return Resources.Body3d_ModelFileName;
                yield return Resources.Body3d_Choose_;
                yield return ModelFileName;
            }
        }

        #region RotationX

        public string RotationXString
        {
            get
            {
                // Shows the first object's value through the double converter. The checked
                // accessor decides what appears when the selection's values differ.
                return GetFromFirstObjectChecked(f => (string?)this.doubleConverter.Convert(f.RotationX, null));
            }
            set
            {
                // The typed text is combined with each object's current RotationX to produce one
                // queued value per object.
                var values = GetDoubleNumericValue(value, GetDataObjectsValuesUnchecked(b => b.RotationX));
                SetRotationX(values);
            }
        }

        public ICommand OnDecreaseRotationXCommand { get; }
        public ICommand OnIncreaseRotationXCommand { get; }

        public bool IsDefinedRotationX => GetIsPropertyValueDefined(body3d => body3d.RotationX);

        private void OnDecreaseRotationX()
        {
            // Each body steps by its own RotationStep. With RotationX 30 and step 15, this queues
            // 15 for that body.
            var values = GetDataObjectsValuesUnchecked(b => b.RotationX - b.RotationStep);
            SetRotationX(values);
        }

        private void OnIncreaseRotationX()
        {
            var values = GetDataObjectsValuesUnchecked(b => b.RotationX + b.RotationStep);
            SetRotationX(values);
        }

        /// <summary>
        /// One value is dequeued per updated body, so the queue must hold a value for each body, in
        /// the order UpdateWithStrategy visits them. Every value passes through GetNormalizedAngle
        /// before it is stored.
        /// </summary>
        private void SetRotationX(Queue<double> values)
        {
            UpdateWithStrategy(
                body3d => body3d.RotationX = GetNormalizedAngle(values.Dequeue()),
                nameof(Pcb3DBodyDataObject.RotationX));
            // The string and its defined flag are both raised, since the edit can turn a mixed
            // selection into a uniform one.
            RaisePropertyChanged(nameof(RotationXString));
            RaisePropertyChanged(nameof(IsDefinedRotationX));
        }
        #endregion

        #region RotationY

        public string RotationYString
        {
            get
            {
                // Works like RotationXString, reading RotationY instead.
                return GetFromFirstObjectChecked(f => (string?)this.doubleConverter.Convert(f.RotationY, null));
            }
            set
            {
                var values = GetDoubleNumericValue(value, GetDataObjectsValuesUnchecked(b => b.RotationY));
                SetRotationY(values);
            }
        }

        public ICommand OnDecreaseRotationYCommand { get; }
        public ICommand OnIncreaseRotationYCommand { get; }

        public bool IsDefinedRotationY => GetIsPropertyValueDefined(body3d => body3d.RotationY);

        private void OnDecreaseRotationY()
        {
            // Subtracts each body's own RotationStep from its RotationY.
            var values = GetDataObjectsValuesUnchecked(b => b.RotationY - b.RotationStep);
            SetRotationY(values);
        }

        private void OnIncreaseRotationY()
        {
            var values = GetDataObjectsValuesUnchecked(b => b.RotationY + b.RotationStep);
            SetRotationY(values);
        }

        /// <summary>
        /// Uses the same queue-per-body rule as SetRotationX, applied to RotationY.
        /// </summary>
        private void SetRotationY(Queue<double> values)
        {
            UpdateWithStrategy(
                body3d => body3d.RotationY = GetNormalizedAngle(values.Dequeue()),
                nameof(Pcb3DBodyDataObject.RotationY));
            RaisePropertyChanged(nameof(RotationYString));
            RaisePropertyChanged(nameof(IsDefinedRotationY));
        }
        #endregion RotationY


        #region RotationZ

        public string RotationZString
        {
            get
            {
                // Works like RotationXString, reading RotationZ instead.
                return GetFromFirstObjectChecked(f => (string?)this.doubleConverter.Convert(f.RotationZ, null));
            }
            set
            {
                var values = GetDoubleNumericValue(value, GetDataObjectsValuesUnchecked(b => b.RotationZ));
                SetRotationZ(values);
            }
        }

        public ICommand OnDecreaseRotationZCommand { get; }
        public ICommand OnIncreaseRotationZCommand { get; }

        public bool IsDefinedRotationZ => GetIsPropertyValueDefined(body3d => body3d.RotationZ);
       
        private void OnDecreaseRotationZ()
        {
            // Subtracts each body's own RotationStep from its RotationZ.
            var values = GetDataObjectsValuesUnchecked(b => b.RotationZ - b.RotationStep);
            SetRotationZ(values);
        }

        private void OnIncreaseRotationZ()
        {
            var values = GetDataObjectsValuesUnchecked(b => b.RotationZ + b.RotationStep);
            SetRotationZ(values);
        }

        /// <summary>
        /// Uses the same queue-per-body rule as SetRotationX, applied to RotationZ.
        /// </summary>
        private void SetRotationZ(Queue<double> values)
        {
            UpdateWithStrategy(
                body3d => body3d.RotationZ = GetNormalizedAngle(values.Dequeue()),
                nameof(Pcb3DBodyDataObject.RotationZ));
            RaisePropertyChanged(nameof(RotationZString));
            RaisePropertyChanged(nameof(IsDefinedRotationZ));
        }

        #endregion RotationZ

        #region ModelStandoffHeight

        public string ModelStandoffHeightString
        {
            get
            {
                // The raw value is formatted as a length in the current MeasurementSystem rather
                // than through the double converter.
                var value = GetFromFirstObjectChecked(first => first.ModelStandoffHeight);
                return lengthFormatter.Convert(value, this.MeasurementSystem)!;
            }
            set
            {
                // Parses the text as a length against each body's current standoff height,
                // producing an int queue.
                var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight));
                SetModelStandoffHeight(values);
            }
        }

        /// <summary>
        /// The step size is one millimetre in a metric measurement system and one mil otherwise,
        /// expressed in internal units. It is rebuilt on every read, so it follows a change of
        /// measurement system at once.
        /// </summary>
        private SmartNumericValue<int> StandoffHeightIncrement => new(MeasurementSystem == MeasurementSystem.Metric ? OneMMInInternalUnits : OneMilInInternalUnits);

        public ICommand OnDecreaseModelStandoffHeightCommand { get; }
        public ICommand OnIncreaseModelStandoffHeightCommand { get; }

        public bool IsDefinedModelStandoffHeight => GetIsPropertyValueDefined(body3d => body3d.ModelStandoffHeight);

        private void OnDecreaseModelStandoffHeight()
        {
            // Subtracts one increment from each body. No bound is applied here, so a standoff of 0
            // becomes minus one increment.
            var values = GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight - (int)StandoffHeightIncrement);
            SetModelStandoffHeight(values);
        }

        private void OnIncreaseModelStandoffHeight()
        {
            var values = GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight + (int)StandoffHeightIncrement);
            SetModelStandoffHeight(values);
        }

        /// <summary>
        /// Stores each dequeued int as it is, with no normalisation, one value per body in visiting
        /// order.
        /// </summary>
        private void SetModelStandoffHeight(Queue<int> values)
        {
            UpdateWithStrategy(
                body3d => body3d.ModelStandoffHeight = values.Dequeue(),
                nameof(Pcb3DBodyDataObject.ModelStandoffHeight));
            RaisePropertyChanged(nameof(ModelStandoffHeightString));
            RaisePropertyChanged(nameof(IsDefinedModelStandoffHeight));
        }

        #endregion

        #region ModelSource

        /// <summary>
        /// The shared, static list of choices offered for the source. Embedded is shown with the
        /// vault label, and IsModelSourceVault tests for Embedded.
        /// </summary>
        public static IList<Body3dModelSourceViewModel> ModelSources = new List<Body3dModelSourceViewModel>
        {
            new Body3dModelSourceViewModel(TModelSource.Embedded, Resources.Body3d_Modelsource_Vault),
            new Body3dModelSourceViewModel(TModelSource.Undefined, Resources.Body3d_ModelSource_Undefined),
            new Body3dModelSourceViewModel(TModelSource.File, Resources.Body3d_ModelSource_File)
        };

        public Body3dModelSourceViewModel? ModelSource
        {
            get
            {
                // Returns null when the source is not defined across the selection, so the
                // selector shows no choice.
                if (!IsDefinedModelSource)
                {
                    return null;
                }

                // Matches the first object's source value to the shared list. A value with no
                // entry in the list also gives null.
                return ModelSources.FirstOrDefault(sourceVm => sourceVm.ModelSource == GetFromFirstObjectChecked(f => f.ModelSource));
            }
            set
            {
                // Writes the chosen source to every body. The vault and file flags depend on
                // ModelSource, so they are raised together with it.
                UpdateWithStrategy(body3d => body3d.ModelSource = value!.ModelSource, nameof(ModelSource));
                RaisePropertyChanged(nameof(ModelSource));
                RaisePropertyChanged(nameof(IsDefinedModelSource));
                RaisePropertyChanged(nameof(IsModelSourceVault));
                RaisePropertyChanged(nameof(IsModelSourceFile));
            }
        }

        public bool IsDefinedModelSource => GetIsPropertyValueDefined(body3d => body3d.ModelSource);

        /// <summary>
        /// False both for a null ModelSource and for any source other than Embedded.
        /// </summary>
        public bool IsModelSourceVault => this.ModelSource?.ModelSource == TModelSource.Embedded;

        public bool IsModelSourceFile => this.ModelSource?.ModelSource == TModelSource.File;

        #endregion ModelSource

        #region ModelFileName

        public string ModelFileName
        {
            get
            {
                return GetFromFirstObjectChecked(first => first.ModelFileName);
            }
            set
            {
                // Writes the same file name to every selected body.
                UpdateWithStrategy(body3d => body3d.ModelFileName = value, nameof(ModelFileName));
                RaisePropertyChanged(nameof(ModelFileName));
                RaisePropertyChanged(nameof(IsDefinedModelFileName));
            }
        }

        public bool IsDefinedModelFileName => GetIsPropertyValueDefined(body3d => body3d.ModelFileName);

        public ICommand OpenModelFileCommand { get; }
        /// <summary>
        /// Passes embed=true to LoadModel. SelectModelFile is the same flow with embed=false.
        /// </summary>
        private void OpenModelFile()
        {
            LoadModel(true);
        }

        public ICommand SelectModelFileCommand { get; }
        private void SelectModelFile()
        {
            LoadModel(false);
        }

        /// <summary>
        /// The file dialog runs once, on the first body, starting from the current name. A chosen
        /// file is then loaded into every body. If there is no first object or the choice is
        /// cancelled, nothing loads, but the notifications below still fire.
        /// </summary>
        private void LoadModel(bool embed)
        {
            string filename = ModelFileName;
            if (FirstObjectUnchecked?.ChooseFile(ref filename) == true)
            {
                UpdateWithStrategy(body3d => body3d.LoadModelFromFile(filename, embed), nameof(ModelFileName));
            }
            OnPropertyChanged(nameof(ModelFileName));
            // Tells the owning types view model to refresh the properties that depend on the
            // loaded model.
            owner.InvokeNotifyDependentProperties();
        }

        public ICommand UpdateModelFromDiskCommand { get; }
        private void UpdateModelFromDisk()
        {
            // Re-reads the model from disk for every body. The command's own name serves as the
            // strategy's property name.
            UpdateWithStrategy(body3d => body3d.UpdateModelFromDisk(), nameof(UpdateModelFromDiskCommand));
        }

        #endregion

        #region VaultSource

        public VaultSourceViewModel VaultSource { get; }

        /// <summary>
        /// The owner's checked data objects, exposed as vault item revisions for VaultSource to
        /// read.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions => owner.DataObjectsChecked;

        /// <summary>
        /// Opens a grouped update over all data objects and must be paired with EndUpdate, which
        /// closes it with the same false flag.
        /// </summary>
        public void BeginUpdate()
        {
            GroupUpdateHelper.BeginUpdate(DataObjectsUnchecked, false);
        }

        public void EndUpdate()
        {
            GroupUpdateHelper.EndUpdate(DataObjectsUnchecked, false);
        }

        /// <summary>
        /// Passes the property-grid search text to the vault source.
        /// </summary>
        internal void SetSearchText(string searchText)
        {
            this.VaultSource.SearchText = searchText;
        }

        #endregion VaultSource
    }
}
