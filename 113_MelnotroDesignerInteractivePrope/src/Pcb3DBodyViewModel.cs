/*
 * Presents one or more selected PCB 3D bodies as one editable property set. Nearly every property
 * reads its value by name through GetDataObjectPropertyValue and writes through
 * SetDataObjectPropertyValue, then raises its own change notification; a per-property flag drops a
 * nested write of the same property while the first is still running. Commands open file dialogs
 * for textures and model files, reload models from disk, and add, delete or average snap points of
 * the first selected body. UpdateSnapPoints mirrors that body's snap points into SnapPoints and
 * SelectedSnapPoints. OnReload refreshes those mirrors and then loads vault data through
 * VaultSource, which is given this object as its IVaultSource.
 */
#nullable disable
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using DevExpress.Mvvm;
using RT_CommonInterfaces;
using RT_PCB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Acts both as the property-grid view model for 3D bodies and as the IVaultSource that its own
    /// VaultSource helper is built on.
    /// </summary>
    [WarmUp]
    public class Pcb3DBodyViewModel : PcbPrimitiveViewModel, IVaultSource
    {
        /// <summary>
        /// Step sizes in internal units: one mil is 10000 units and one millimetre is 393701, so
        /// 393701 / 10000 gives about 39.37 mils per millimetre. StandoffHeightIncrement picks
        /// between the two by measurement system.
        /// </summary>
        private const int OneMilInInternalUnits = 10000;
        private const int OneMMInInternalUnits = 393701;

        /// <summary>
        /// Command fields stay null until their property is first read, then keep that instance, so
        /// the same object is bound, suspended and resumed.
        /// </summary>
        private RelayCommand selectTextureFileCommand;
        private RelayCommand selectModelFileCommand;
        private RelayCommand openModelFileCommand;
        /// <summary>
        /// Backing flag for IsVisibleVaultSource; its setter raises a change only when the value
        /// actually moves.
        /// </summary>
        private bool isVisibleVaultSource;
        private RelayCommand updateModelFromDiskCommand;
        /// <summary>
        /// Backing flags for the model-type visibility properties, each following the same
        /// change-only-on-difference setter.
        /// </summary>
        private bool isVisibleGeneric3DModel;
        private bool isVisibleCylinder;
        private bool isVisibleSphere;
        private bool isVisibleExtruded;
        /// <summary>
        /// Snap point commands are assigned lazily with ??= in their properties.
        /// </summary>
        private ICommand addSnapPointCommand;
        private ICommand deleteSnapPointCommand;
        private ICommand averageSnapPointCommand;

        public Pcb3DBodyViewModel(
            INavigationPcbService navigationPcbService,
            IColorService colorService,
            IVaultHelperService vaultHelperService) : base(navigationPcbService)
        {
            // Both snap point collections start empty and are filled only by UpdateSnapPoints and
            // the snap point commands.
            SnapPoints = new ObservableCollectionEx<Pcb3DBodySnapPointWrapper>();
            SelectedSnapPoints = new ObservableCollectionEx<Pcb3DBodySnapPointWrapper>();
            // The view model passes itself as the IVaultSource, together with the colour and vault
            // helper services; the string argument is passed through as given.
            VaultSource = new VaultSourceViewModel(this, "5BD1A559-DFAC-47AA-8F8F-3BCD7B78C628", colorService, vaultHelperService);
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so bindings to it stay valid for the
        /// life of the view model.
        /// </summary>
        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public VaultSourceViewModel VaultSource { get; }

        /// <summary>
        /// Builds a new list on every call, naming the two behaviour types linked to this view
        /// model.
        /// </summary>
        public override IEnumerable<System.Type> GetAssociatedBehaviorTypes()
        {
            return new List<System.Type>
            {
                typeof(LocationBehavior),
                typeof(Pcb3DBodyBehavior)
            };
        }

        /// <summary>
        /// Only Layer gets its own list of choices here.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(System.Reflection.PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case "Layer":
                    // Uses the Layers of the first data object; gives null when there are no data
                    // objects or the first one is not a Pcb3DBodyDataObject.
                    return (this.DataObjectsInternal?.FirstOrDefault() as Pcb3DBodyDataObject)?.Layers;
            }

            // Every other property, and Layer's name in any other casing, falls through to the
            // base class.
            return base.GetPropertyPossibleValues(prop);
        }

        /// <summary>
        /// Of this class's own commands only the texture command is handled here, and only once its
        /// property has been read; the base class then suspends its own commands.
        /// </summary>
        public override void SuspendCommands()
        {
            if (this.selectTextureFileCommand != null)
            {
                this.selectTextureFileCommand.Suspend();
            }

            base.SuspendCommands();
        }

        /// <summary>
        /// Mirrors SuspendCommands in the same order: the texture command first, if it exists, then
        /// the base class.
        /// </summary>
        public override void ResumeCommands()
        {
            if (this.selectTextureFileCommand != null)
            {
                this.selectTextureFileCommand.Resume();
            }

            base.ResumeCommands();
        }

        public ICommand SelectTextureFileCommand
        {
            get
            {
                if (this.selectTextureFileCommand == null)
                {

                    // The can-execute delegate always returns true; the string names the command
                    // and this is passed as its owner.
                    this.selectTextureFileCommand = new RelayCommand(
                        p =>
                        { this.SelectTextureFile(); },
                        p =>
                        {
                            return true;
                        },
                        "SelectTextureFileCommand",
                        this);
                }

                return this.selectTextureFileCommand;
            }
        }

        /// <summary>
        /// Lazily yields each entry of the COM string list with a leading asterisk, so an entry
        /// .png becomes *.png. Because it is lazy, GetCount and GetItem are called again on every
        /// enumeration, so the result must be consumed while fileFormats is still alive.
        /// </summary>
        private IEnumerable<string> EnumerateFileFormats(IStrings fileFormats)
        {
            for (var i = 0; i < fileFormats.GetCount(); i++)
                yield return $"*{fileFormats.GetItem(i)}";
        }

        /// <summary>
        /// Asks the PCB server module for its capabilities factory and then for the supported
        /// texture formats, wrapping each COM object in a ComObjectReleaser. The using declarations
        /// dispose those releasers in reverse order, formats, factory, then server, when the method
        /// exits.
        /// </summary>
        private string GetTexturesFilter()
        {
            var server = DXP.GlobalVars.Client.GetServerModuleByName("PCB") as IPCB_ServerInterface;
            using var _serverReleaser = new ComObjectReleaser(server);

            var capabilitiesFactory = server.GetCapabilitiesFactory();
            using var _capabilitiesFactoryReleaser = new ComObjectReleaser(capabilitiesFactory);

            var fileFormats = capabilitiesFactory.GetSupportedTextureFileFormats();
            using var _fileFormatsReleaser = new ComObjectReleaser(fileFormats);

            // The lazy sequence is enumerated twice in the return expression, once per
            // String.Join, and both happen before the releasers are disposed. Example: entries
            // .png and .dds give Image files (*.png, *.dds)|*.png;*.dds|All files (*.*)|*.*.
            var fileFormatList = this.EnumerateFileFormats(fileFormats);

            // Since PCB 3D Models use Direct3D 11 for rendering image formats supported by Direct3D 11 are only allowed.
            return $"Image files ({String.Join(", ", fileFormatList)})|{String.Join(";", fileFormatList)}|All files (*.*)|*.*";
        }

        /// <summary>
        /// Opens a WinForms file dialog seeded with the current texture path and the filter from
        /// GetTexturesFilter. RestoreDirectory makes the dialog put back the process's current
        /// directory after it closes. Only an OK result writes the chosen path, and it goes through
        /// the Texture setter so it reaches every selected body; cancel leaves the texture as it
        /// was.
        /// </summary>
        private void SelectTextureFile()
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.FileName = this.Texture;
            dialog.Filter = this.GetTexturesFilter();
            dialog.RestoreDirectory = true;
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.Texture = dialog.FileName;
            }
        }

        /// <summary>
        /// A new value on every read: 393701 internal units when the measurement system is metric,
        /// 10000 otherwise, i.e. one millimetre or one mil per step.
        /// </summary>
        public SmartNumericValue<int> StandoffHeightIncrement
        {
            get
            {
                return new SmartNumericValue<int>(this.MeasurementSystem == MeasurementSystem.Metric ? OneMMInInternalUnits : OneMilInInternalUnits);
            }
        }

        public ICommand SelectModelFileCommand
        {
            get
            {
                if (this.selectModelFileCommand == null)
                {

                    // Same lazy pattern as the texture command; can-execute is always true.
                    this.selectModelFileCommand = new RelayCommand(
                        p =>
                        { this.SelectModelFile(); },
                        p =>
                        {
                            return true;
                        },
                        "SelectModelFileCommand",
                        this);
                }

                return this.selectModelFileCommand;
            }
        }

        /// <summary>
        /// The chooser runs once, on the first data object, starting from the current
        /// ModelFileName, and may change fileName through the ref argument. With no data objects
        /// the result is false and nothing is loaded, but the change notifications below are still
        /// raised.
        /// </summary>
        private void SelectModelFile()
        {
            string fileName = this.ModelFileName;

            bool result = DataObjects?.FirstOrDefault()?.ChooseModelFile(ref fileName) ?? false;

            if (result)
            {

                // On success the chosen file is loaded into every selected body, and each body
                // keeps its own embedding: the flag is true only when that body's ModelSource is
                // Embedded, so in a mixed selection some bodies get true and others false.
                foreach (Pcb3DBodyDataObject dataObject in this.DataObjects)
                {
                    dataObject.LoadModelFromFile(fileName, dataObject.ModelSource == TModelSource.eModelSource_Embedded);
                }
            }

            // Even if Model as Z Chooser returns OK, it could be that neither Z model nor step model has been embedded.
            // doesn't hurt to refresh here since layer 30 stack takes into account the model.
            OnPropertyChanged(nameof(ModelFileName));

            // Model file name is also part of identifier so it should be handled as well.
            OnPropertyChanged(nameof(Identifier));
        }

        public ICommand OpenModelFileCommand
        {
            get
            {
                if (this.openModelFileCommand == null)
                {

                    // Same lazy pattern; can-execute is always true.
                    this.openModelFileCommand = new RelayCommand(
                        p =>
                        { this.OpenModelFile(); },
                        p =>
                        {
                            return true;
                        },
                        "OpenModelFileCommand",
                        this);
                }

                return this.openModelFileCommand;
            }
        }

        /// <summary>
        /// Like SelectModelFile, but the first data object's ChooseFile picks the file and
        /// LoadModelFromFile is given true for every body, whatever its current ModelSource.
        /// ModelFileName and Identifier are re-notified whether or not a file was chosen.
        /// </summary>
        private void OpenModelFile()
        {
            string fileName = this.ModelFileName;

            bool result = this.DataObjects?.FirstOrDefault()?.ChooseFile(ref fileName) ?? false;

            if (result)
            {

                foreach (Pcb3DBodyDataObject dataObject in this.DataObjects)
                {
                    dataObject.LoadModelFromFile(fileName, true);
                }
            }


            // Even if Model as Z Chooser returns OK, it could be that neither Z model nor step model has been embedded.
            // doesn't hurt to refresh here since layer 30 stack takes into account the model.
            OnPropertyChanged(nameof(ModelFileName));

            // Model file name is also part of identifier so it should be handled as well.
            OnPropertyChanged(nameof(Identifier));
        }

        /// <summary>
        /// Change is raised only when the value differs, so repeated writes of the same value
        /// notify once.
        /// </summary>
        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleVaultSource
        {
            get { return this.isVisibleVaultSource; }
            set
            {
                if (this.isVisibleVaultSource != value)
                {
                    this.isVisibleVaultSource = value;
                    OnPropertyChanged(nameof(IsVisibleVaultSource));
                }
            }
        }

        public ICommand UpdateModelFromDiskCommand
        {
            get
            {
                if (this.updateModelFromDiskCommand == null)
                {

                    // Same lazy pattern; can-execute is always true.
                    this.updateModelFromDiskCommand = new RelayCommand(
                        p =>
                        { this.UpdateModelFromDisk(); },
                        p =>
                        {
                            return true;
                        },
                        "UpdateModelFromDiskCommand",
                        this);
                }

                return this.updateModelFromDiskCommand;
            }
        }

        /// <summary>
        /// Asks each selected body in turn to reload its model from disk. The timing stops in
        /// finally, so it is recorded under the command's name even when a body throws; in that
        /// case the loop ends and later bodies are not reloaded.
        /// </summary>
        private void UpdateModelFromDisk()
        {
            Stopwatch stopWatch = this.StartRecordTime();
            try
            {

                foreach (Pcb3DBodyDataObject dataObject in this.DataObjects)
                {
                    dataObject.UpdateModelFromDisk();
                }
            }
            finally
            {
                this.StopRecordTime(stopWatch, $"{nameof(this.UpdateModelFromDiskCommand)}");
            }
        }

        /// <summary>
        /// Visibility flags for the model-type sections; each setter raises a change only when the
        /// value moves.
        /// </summary>
        public bool IsVisibleGeneric3DModel
        {
            get { return this.isVisibleGeneric3DModel; }
            set
            {
                if (this.isVisibleGeneric3DModel != value)
                {
                    this.isVisibleGeneric3DModel = value;
                    OnPropertyChanged(nameof(IsVisibleGeneric3DModel));
                }
            }
        }

        public bool IsVisibleCylinder
        {
            get { return this.isVisibleCylinder; }
            set
            {
                if (this.isVisibleCylinder != value)
                {
                    this.isVisibleCylinder = value;
                    OnPropertyChanged(nameof(IsVisibleCylinder));
                }
            }
        }

        public bool IsVisibleSphere
        {
            get { return this.isVisibleSphere; }
            set
            {
                if (this.isVisibleSphere != value)
                {
                    this.isVisibleSphere = value;
                    OnPropertyChanged(nameof(IsVisibleSphere));
                }
            }
        }

        public bool IsVisibleExtruded
        {
            get { return this.isVisibleExtruded; }
            set
            {
                if (this.isVisibleExtruded != value)
                {
                    this.isVisibleExtruded = value;
                    OnPropertyChanged(nameof(IsVisibleExtruded));
                }
            }
        }

        /// <summary>
        /// While placing, a write to Layer, compared case-insensitively so layer or LAYER also
        /// match, is sent to ActiveLayer instead and returns early. Outside placement, and for
        /// every other name, the write goes to the base class unchanged. The Layer property reaches
        /// this through SetLayer.
        /// </summary>
        protected override void SetDataObjectPropertyValue(string propName, object value)
        {
            if (string.Equals(propName, "Layer", StringComparison.OrdinalIgnoreCase) && this.IsPlacing)
            {

                base.SetDataObjectPropertyValue("ActiveLayer", value);
                return;
            }

            base.SetDataObjectPropertyValue(propName, value);
        }

        /// <summary>
        /// Order matters: the base reload runs first so data objects are current, then vault
        /// commands re-evaluate CanExecute, the first body reloads its snap points, and
        /// UpdateSnapPoints mirrors them into the view collections. As an async void method it
        /// returns to its caller at the await, and the vault data is loaded after that.
        /// </summary>
        protected override async void OnReload()
        {
            base.OnReload();
            VaultSource.RaiseCommandCanExecuteChanged();
            DataObjects?.FirstOrDefault()?.SnapPoints.Reload();
            UpdateSnapPoints();
            await VaultSource.LoadDataAsync();
        }

        /// <summary>
        /// Null when there are no data objects; otherwise the selected bodies themselves act as
        /// revisions, filtered to those whose IsAvailable is true. The filter is lazy, so
        /// IsAvailable is read again on every enumeration.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions
        {
            get
            {
                IEnumerable<Pcb3DBodyDataObject> dataObjects = this.DataObjects;
                if (dataObjects is null)
                    return null;

                return dataObjects.Where(x => x.IsAvailable);
            }
        }

        /// <summary>
        /// Parameterless form that forwards to the EndUpdate overload with true.
        /// </summary>
        public void EndUpdate()
        {
            this.EndUpdate(true);
        }

        /// <summary>
        /// Mirrors only the non-origin snap points of the first selected body.
        /// </summary>
        [HiddenForMultiselection]
        public ObservableCollectionEx<Pcb3DBodySnapPointWrapper> SnapPoints { get; }

        /// <summary>
        /// Shared selection of snap points: AddSnapPoint and AverageSnapPoint replace it with a
        /// single point, and UpdateSnapPoints removes points that no longer exist.
        /// </summary>
        public ObservableCollectionEx<Pcb3DBodySnapPointWrapper> SelectedSnapPoints { get; }

        /// <summary>
        /// Created on first read; unlike the file commands, only the average command has a
        /// can-execute test.
        /// </summary>
        public ICommand AddSnapPointCommand => addSnapPointCommand ??= new RelayCommand<object>(AddSnapPoint);

        public ICommand DeleteSnapPointCommand => deleteSnapPointCommand ??= new RelayCommand<object>(this.DeleteSnapPoint);

        public ICommand AverageSnapPointCommand => averageSnapPointCommand ??= new RelayCommand<object>(AverageSnapPoint, p => CanAverageSnapPoint());

        /// <summary>
        /// Asks the first body's snap point list to create a point; with no data object the item is
        /// null and nothing changes. The new wrapper is appended to SnapPoints directly rather than
        /// through UpdateSnapPoints and becomes the only selected point. The timing is recorded in
        /// finally even if Add throws.
        /// </summary>
        private void AddSnapPoint(object arg)
        {
            var stopWatch = this.StartRecordTime();
            try
            {
                var item = this.DataObjects?.FirstOrDefault()?.SnapPoints.Add();
                if (item is not null)
                {
                    SnapPoints.Add(item);
                    SelectedSnapPoints.Clear();
                    SelectedSnapPoints.Add(item);
                }
            }
            finally
            {
                this.StopRecordTime(stopWatch, nameof(this.AddSnapPointCommand));
            }
        }

        /// <summary>
        /// arg is expected to be a sequence of SelectedGridItem; each one's Item is kept only if it
        /// is a Pcb3DBodySnapPointWrapper. Any other argument type yields null, and nothing is
        /// deleted or rebuilt.
        /// </summary>
        private void DeleteSnapPoint(object arg)
        {
            var stopWatch = this.StartRecordTime();
            try
            {
                var itemsToDelete = (arg as IEnumerable<object>)?.OfType<SelectedGridItem>().Select(item => item.Item).OfType<Pcb3DBodySnapPointWrapper>().ToArray();
                // An empty selection still gives an empty array, so Delete is called with nothing
                // and the rebuild runs anyway. UpdateSnapPoints then drops the deleted wrappers
                // from both SnapPoints and SelectedSnapPoints.
                if (itemsToDelete is not null)
                {
                    this.DataObjects?.FirstOrDefault()?.SnapPoints.Delete(itemsToDelete);
                    UpdateSnapPoints();
                }
            }
            finally
            {
                this.StopRecordTime(stopWatch, nameof(this.DeleteSnapPointCommand));
            }
        }

        /// <summary>
        /// Averaging needs at least two selected points: a count of 0 or 1 disables the command.
        /// </summary>
        private bool CanAverageSnapPoint()
        {
            return SelectedSnapPoints.Count > 1;
        }

        /// <summary>
        /// The first body averages the selected points and returns a wrapper for the result, or
        /// null when there is no data object.
        /// </summary>
        private void AverageSnapPoint(object arg)
        {
            var stopWatch = this.StartRecordTime();
            try
            {
                var result = this.DataObjects?.FirstOrDefault()?.SnapPoints.Average(this.SelectedSnapPoints);

                UpdateSnapPoints(); // avoid delayed update

                // The rebuild has already run, so the result is in SnapPoints when it becomes the
                // only selected point, and any selected point no longer in the body has already
                // left both collections.
                if (result is not null)
                {
                    SelectedSnapPoints.Clear();
                    SelectedSnapPoints.Add(result);
                }
            }
            finally
            {
                this.StopRecordTime(stopWatch, nameof(this.AverageSnapPointCommand));
            }
        }

        /// <summary>
        /// Reconciles SnapPoints with the first body's list in place rather than rebuilding it, so
        /// wrappers already shown keep their identity. Example: body points with Index 0 (origin),
        /// 1, 2, 3 and a view holding 1, 2 and a stale 4: the origin is skipped, 3 is added, 4
        /// leaves the selection and the list, and the sort gives 1, 2, 3.
        /// </summary>
        private void UpdateSnapPoints()
        {
            Pcb3DBodyDataObject? dataObject = this.DataObjects?.FirstOrDefault();

            // All edits to SnapPoints, including the sort and the per-item notifications, happen
            // inside its DeclareSuppressChangeEventsBlock, disposed when the using ends;
            // SelectedSnapPoints is edited outside that block.
            using (this.SnapPoints.DeclareSuppressChangeEventsBlock())
            {
                if (dataObject is not null)
                {
                    // Matching between the body's list and the view uses the wrapper's Equals and
                    // GetHashCode, both in this set and in Contains and Except.
                    HashSet<Pcb3DBodySnapPointWrapper> itemsToKeep = [];
                    // Update snap points from data object.
                    foreach (Pcb3DBodySnapPointWrapper item in dataObject.SnapPoints.Items.Where(item => !item.IsOrigin))
                    {
                        itemsToKeep.Add(item);

                        if (!this.SnapPoints.Contains(item))
                        {
                            this.SnapPoints.Add(item);
                        }
                    }

                    // Remove snap points that are not in data object anymore.
                    foreach (Pcb3DBodySnapPointWrapper item in this.SnapPoints.Except(itemsToKeep).ToList())
                    {
                        // Stale items come from a ToList snapshot taken before the loop, so
                        // removing them from SnapPoints does not disturb the enumeration; each
                        // leaves the selection before the list.
                        this.SelectedSnapPoints.Remove(item);
                        this.SnapPoints.Remove(item);
                    }

                    // Sorting by Index puts items appended at the end back into the body's order.
                    SnapPoints.Sort(item => item.Index);

                    // Update the UI to fix potentially wrong values like in manual mode when index changes but ViewModel is not refreshed.
                    foreach (Pcb3DBodySnapPointWrapper item in this.SnapPoints)
                    {
                        item.NotifyPropertiesChanged();
                    }
                }
                else
                {
                    // No valid data object clear all items.
                    this.SelectedSnapPoints.Clear();
                    this.SnapPoints.Clear();
                }
            }
        }

        /// <summary>
        /// Only Identifier gets a converter, the shared SpecialSymbolConverter.Default; every other
        /// name returns null without consulting the base class.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Identifier):
                    return Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters.SpecialSymbolConverter.Default;
            }

            return null;
        }
        
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(Pcb3DBodyDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<Pcb3DBodyDataObject> DataObjects
        {
            get
            {
                // Cast is lazy: the internal collection is read on each enumeration, and an
                // element that is not a Pcb3DBodyDataObject throws InvalidCastException when it is
                // reached.
                return this.DataObjectsInternal?.Cast<Pcb3DBodyDataObject>();
            }

            set
            {
                // Reference comparison: assigning the same collection instance again raises no
                // change.
                if (this.DataObjectsInternal == value)
                    return;

                this.DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "3D Body";

        /// <summary>
        /// The grid focuses ModelType first when this view model is shown.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(this.ModelType);

        /// <summary>
        /// Like every editable property below, the getter delegates to a private Get method and the
        /// setter to a private Set method. The supress flag is set for the whole of SetX and
        /// cleared in finally, so if SetX leads back into this setter for X, the nested write is
        /// dropped instead of recursing, and a throw still clears the flag.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get
            {
                // Null when there are no data objects, so the grid shows no value.
                return this.GetX();
            }
            set
            {
                if (!this.supressX)
                {
                    try
                    {
                        this.supressX = true;
                        this.SetX(value);

                    }
                    finally
                    {
                        this.supressX = false;
                    }
                }
            }
        }


        /// <summary>
        /// Same re-entry guard as X, with its own flag, so a Y write nested inside an X write still
        /// goes through.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get
            {
                return this.GetY();
            }
            set
            {
                if (!this.supressY)
                {
                    try
                    {
                        this.supressY = true;
                        this.SetY(value);

                    }
                    finally
                    {
                        this.supressY = false;
                    }
                }
            }
        }


        /// <summary>
        /// The getter never returns the raw layer: GetLayer wraps it as an IBaseWrapper, and the
        /// setter unwraps WrappedObject before writing. During placement the write is redirected to
        /// ActiveLayer by SetDataObjectPropertyValue.
        /// </summary>
        public IBaseWrapper Layer
        {
            get
            {
                return this.GetLayer();
            }
            set
            {
                if (!this.supressLayer)
                {
                    try
                    {
                        this.supressLayer = true;
                        this.SetLayer(value);

                    }
                    finally
                    {
                        this.supressLayer = false;
                    }
                }
            }
        }


        /// <summary>
        /// Shown through SpecialSymbolConverter, as set in GetPostprocessValueConverter, and
        /// re-notified after the model file commands run.
        /// </summary>
        public string Identifier
        {
            get
            {
                return this.GetIdentifier();
            }
            set
            {
                if (!this.supressIdentifier)
                {
                    try
                    {
                        this.supressIdentifier = true;
                        this.SetIdentifier(value);

                    }
                    finally
                    {
                        this.supressIdentifier = false;
                    }
                }
            }
        }


        /// <summary>
        /// Reads as eBoardSide_Top when there are no data objects, since an enum cannot be null.
        /// </summary>
        public TBoardSide BoardSide
        {
            get
            {
                return this.GetBoardSide();
            }
            set
            {
                if (!this.supressBoardSide)
                {
                    try
                    {
                        this.supressBoardSide = true;
                        this.SetBoardSide(value);

                    }
                    finally
                    {
                        this.supressBoardSide = false;
                    }
                }
            }
        }


        /// <summary>
        /// Length in internal units, shown through LengthConverter; null without data objects.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> StandoffHeight
        {
            get
            {
                return this.GetStandoffHeight();
            }
            set
            {
                if (!this.supressStandoffHeight)
                {
                    try
                    {
                        this.supressStandoffHeight = true;
                        this.SetStandoffHeight(value);

                    }
                    finally
                    {
                        this.supressStandoffHeight = false;
                    }
                }
            }
        }


        /// <summary>
        /// Length in internal units through LengthConverter, using the same guarded get and set.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> OverallHeight
        {
            get
            {
                return this.GetOverallHeight();
            }
            set
            {
                if (!this.supressOverallHeight)
                {
                    try
                    {
                        this.supressOverallHeight = true;
                        this.SetOverallHeight(value);

                    }
                    finally
                    {
                        this.supressOverallHeight = false;
                    }
                }
            }
        }


        /// <summary>
        /// Length in internal units through LengthConverter, kept separate from StandoffHeight with
        /// its own flag.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> ModelStandoffHeight
        {
            get
            {
                return this.GetModelStandoffHeight();
            }
            set
            {
                if (!this.supressModelStandoffHeight)
                {
                    try
                    {
                        this.supressModelStandoffHeight = true;
                        this.SetModelStandoffHeight(value);

                    }
                    finally
                    {
                        this.supressModelStandoffHeight = false;
                    }
                }
            }
        }

        /// <summary>
        /// One re-entry flag per editable property, true only while that property's setter is
        /// inside its Set method. Each flag guards only its own property.
        /// </summary>
        private bool supressX;

        private bool supressY;

        private bool supressLayer;

        private bool supressIdentifier;

        private bool supressBoardSide;

        private bool supressStandoffHeight;

        private bool supressOverallHeight;

        private bool supressModelStandoffHeight;

        private bool supressBodyColor3D;

        private bool supressOverrideColor;

        private bool supressTexture;

        private bool supressTextureRotation;

        private bool supressTextureCenterX;

        private bool supressTextureCenterY;

        private bool supressTextureSizeX;

        private bool supressTextureSizeY;

        /// <summary>
        /// Colour as a uint read straight from the data object; 0 when there are no data objects.
        /// </summary>
        public uint BodyColor3D
        {
            get
            {
                return this.GetBodyColor3D();
            }
            set
            {
                if (!this.supressBodyColor3D)
                {
                    try
                    {
                        this.supressBodyColor3D = true;
                        this.SetBodyColor3D(value);

                    }
                    finally
                    {
                        this.supressBodyColor3D = false;
                    }
                }
            }
        }


        /// <summary>
        /// False when there are no data objects.
        /// </summary>
        public bool OverrideColor
        {
            get
            {
                return this.GetOverrideColor();
            }
            set
            {
                if (!this.supressOverrideColor)
                {
                    try
                    {
                        this.supressOverrideColor = true;
                        this.SetOverrideColor(value);

                    }
                    finally
                    {
                        this.supressOverrideColor = false;
                    }
                }
            }
        }


        /// <summary>
        /// Also written by SelectTextureFile after an OK from the file dialog, so the dialog result
        /// takes the same guarded path as a typed value.
        /// </summary>
        public string Texture
        {
            get
            {
                return this.GetTexture();
            }
            set
            {
                if (!this.supressTexture)
                {
                    try
                    {
                        this.supressTexture = true;
                        this.SetTexture(value);

                    }
                    finally
                    {
                        this.supressTexture = false;
                    }
                }
            }
        }

        /// <summary>
        /// Angle as a double through SmartNumericDoubleConverter; hidden while placing.
        /// </summary>
        [ConverterType(nameof(SmartNumericDoubleConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> TextureRotation
        {
            get
            {
                return this.GetTextureRotation();
            }
            set
            {
                if (!this.supressTextureRotation)
                {
                    try
                    {
                        this.supressTextureRotation = true;
                        this.SetTextureRotation(value);

                    }
                    finally
                    {
                        this.supressTextureRotation = false;
                    }
                }
            }
        }


        /// <summary>
        /// Texture position and size are lengths in internal units through LengthConverter, each
        /// with its own re-entry flag.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> TextureCenterX
        {
            get
            {
                return this.GetTextureCenterX();
            }
            set
            {
                if (!this.supressTextureCenterX)
                {
                    try
                    {
                        this.supressTextureCenterX = true;
                        this.SetTextureCenterX(value);

                    }
                    finally
                    {
                        this.supressTextureCenterX = false;
                    }
                }
            }
        }


        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> TextureCenterY
        {
            get
            {
                return this.GetTextureCenterY();
            }
            set
            {
                if (!this.supressTextureCenterY)
                {
                    try
                    {
                        this.supressTextureCenterY = true;
                        this.SetTextureCenterY(value);

                    }
                    finally
                    {
                        this.supressTextureCenterY = false;
                    }
                }
            }
        }


        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> TextureSizeX
        {
            get
            {
                return this.GetTextureSizeX();
            }
            set
            {
                if (!this.supressTextureSizeX)
                {
                    try
                    {
                        this.supressTextureSizeX = true;
                        this.SetTextureSizeX(value);

                    }
                    finally
                    {
                        this.supressTextureSizeX = false;
                    }
                }
            }
        }


        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> TextureSizeY
        {
            get
            {
                return this.GetTextureSizeY();
            }
            set
            {
                if (!this.supressTextureSizeY)
                {
                    try
                    {
                        this.supressTextureSizeY = true;
                        this.SetTextureSizeY(value);

                    }
                    finally
                    {
                        this.supressTextureSizeY = false;
                    }
                }
            }
        }


        /// <summary>
        /// Reads as eGeneric_3DModel when there are no data objects; it is also the property
        /// focused by default.
        /// </summary>
        public T3DModelType ModelType
        {
            get
            {
                return this.GetModelType();
            }
            set
            {
                if (!this.supressModelType)
                {
                    try
                    {
                        this.supressModelType = true;
                        this.SetModelType(value);

                    }
                    finally
                    {
                        this.supressModelType = false;
                    }
                }
            }
        }

        /// <summary>
        /// Re-entry flags for ModelType and the cylinder and sphere dimensions.
        /// </summary>
        private bool supressModelType;

        private bool supressCylinderRadius;

        private bool supressCylinderHeight;

        private bool supressSphereRadius;

        /// <summary>
        /// Cylinder and sphere dimensions are lengths in internal units through LengthConverter;
        /// null without data objects.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> CylinderRadius
        {
            get
            {
                return this.GetCylinderRadius();
            }
            set
            {
                if (!this.supressCylinderRadius)
                {
                    try
                    {
                        this.supressCylinderRadius = true;
                        this.SetCylinderRadius(value);

                    }
                    finally
                    {
                        this.supressCylinderRadius = false;
                    }
                }
            }
        }


        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> CylinderHeight
        {
            get
            {
                return this.GetCylinderHeight();
            }
            set
            {
                if (!this.supressCylinderHeight)
                {
                    try
                    {
                        this.supressCylinderHeight = true;
                        this.SetCylinderHeight(value);

                    }
                    finally
                    {
                        this.supressCylinderHeight = false;
                    }
                }
            }
        }


        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> SphereRadius
        {
            get
            {
                return this.GetSphereRadius();
            }
            set
            {
                if (!this.supressSphereRadius)
                {
                    try
                    {
                        this.supressSphereRadius = true;
                        this.SetSphereRadius(value);

                    }
                    finally
                    {
                        this.supressSphereRadius = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rotations are doubles through SmartNumericDoubleConverter; null without data objects.
        /// </summary>
        [ConverterType(nameof(SmartNumericDoubleConverter))]
        public SmartNumericValue<double> RotationX
        {
            get
            {
                return this.GetRotationX();
            }
            set
            {
                if (!this.supressRotationX)
                {
                    try
                    {
                        this.supressRotationX = true;
                        this.SetRotationX(value);

                    }
                    finally
                    {
                        this.supressRotationX = false;
                    }
                }
            }
        }

        /// <summary>
        /// Re-entry flags for the three rotations and the opacity.
        /// </summary>
        private bool supressRotationX;

        private bool supressRotationY;

        private bool supressRotationZ;

        private bool supressBodyOpacity3D;

        [ConverterType(nameof(SmartNumericDoubleConverter))]
        public SmartNumericValue<double> RotationY
        {
            get
            {
                return this.GetRotationY();
            }
            set
            {
                if (!this.supressRotationY)
                {
                    try
                    {
                        this.supressRotationY = true;
                        this.SetRotationY(value);

                    }
                    finally
                    {
                        this.supressRotationY = false;
                    }
                }
            }
        }


        [ConverterType(nameof(SmartNumericDoubleConverter))]
        public SmartNumericValue<double> RotationZ
        {
            get
            {
                return this.GetRotationZ();
            }
            set
            {
                if (!this.supressRotationZ)
                {
                    try
                    {
                        this.supressRotationZ = true;
                        this.SetRotationZ(value);

                    }
                    finally
                    {
                        this.supressRotationZ = false;
                    }
                }
            }
        }


        /// <summary>
        /// Opacity as a float; 0 when there are no data objects.
        /// </summary>
        public float BodyOpacity3D
        {
            get
            {
                return this.GetBodyOpacity3D();
            }
            set
            {
                if (!this.supressBodyOpacity3D)
                {
                    try
                    {
                        this.supressBodyOpacity3D = true;
                        this.SetBodyOpacity3D(value);

                    }
                    finally
                    {
                        this.supressBodyOpacity3D = false;
                    }
                }
            }
        }


        /// <summary>
        /// Reads as eModelSource_Embedded without data objects; SelectModelFile reads each body's
        /// own value directly rather than this combined one.
        /// </summary>
        public TModelSource ModelSource
        {
            get
            {
                return this.GetModelSource();
            }
            set
            {
                if (!this.supressModelSource)
                {
                    try
                    {
                        this.supressModelSource = true;
                        this.SetModelSource(value);

                    }
                    finally
                    {
                        this.supressModelSource = false;
                    }
                }
            }
        }


        /// <summary>
        /// Used as the starting name for both model file choosers and re-notified after each of
        /// them.
        /// </summary>
        public string ModelFileName
        {
            get
            {
                return this.GetModelFileName();
            }
            set
            {
                if (!this.supressModelFileName)
                {
                    try
                    {
                        this.supressModelFileName = true;
                        this.SetModelFileName(value);

                    }
                    finally
                    {
                        this.supressModelFileName = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// The three vault identifiers are read-only strings, null when there are no data objects.
        /// </summary>
        public string VaultGUID
        {
            get
            {
                return this.GetVaultGUID();
            }
        }


        public string RevisionGUID
        {
            get
            {
                return this.GetRevisionGUID();
            }
        }


        public string ItemGUID
        {
            get
            {
                return this.GetItemGUID();
            }
        }


        /// <summary>
        /// False when there are no data objects.
        /// </summary>
        public bool Locked
        {
            get
            {
                return this.GetLocked();
            }
            set
            {
                if (!this.supressLocked)
                {
                    try
                    {
                        this.supressLocked = true;
                        this.SetLocked(value);

                    }
                    finally
                    {
                        this.supressLocked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Re-entry flags for ModelSource, ModelFileName and Locked.
        /// </summary>
        private bool supressModelSource;

        private bool supressModelFileName;

        private bool supressLocked;

        /// <summary>
        /// Read-only; no setter and no re-entry flag.
        /// </summary>
        [ConverterType(nameof(SmartNumericDoubleConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> RotationStep
        {
            get
            {
                return this.GetRotationStep();
            }
        }

        /// <summary>
        /// The data object value must be a boxed int; it is unboxed and then converted to
        /// SmartNumericValue&lt;int&gt;.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("X");
            }
        }

        /// <summary>
        /// Writes through this class's SetDataObjectPropertyValue override, then raises the change
        /// for X so bindings re-read the getter after the write.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("X", newValue);
            this.OnPropertyChanged("X");
        }

        private SmartNumericValue<int> GetY()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("Y");
            }
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("Y", newValue);
            this.OnPropertyChanged("Y");
        }

        /// <summary>
        /// Unlike the other getters, this one does not check DataObjectsInternal. A null value
        /// gives the Layer list's empty-selection placeholder, cast with as so it becomes null if
        /// it is not an IBaseWrapper; any other value is wrapped as a PcbLayer.
        /// </summary>
        private IBaseWrapper GetLayer()
        {
            object value = this.GetDataObjectPropertyValue("Layer");
            if (value == null)
            {
                return this.GetEmptySelectionForExternalListProperty("Layer") as IBaseWrapper;
            }
            else
            {
                IBaseWrapper retObject = WrapExternalObject(value, BaseWrapperType.PcbLayer);
                return retObject;
            }
        }

        private void SetLayer(IBaseWrapper newValue)
        {
            // A null wrapper writes null; otherwise the wrapped layer object is written, not the
            // wrapper.
            this.SetDataObjectPropertyValue("Layer", newValue != null ? newValue.WrappedObject : null);
            this.OnPropertyChanged("Layer");
        }

        private string GetIdentifier()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                // The data object value must be a string or null.
                return (string)this.GetDataObjectPropertyValue("Identifier");
            }
        }

        private void SetIdentifier(string newValue)
        {
            this.SetDataObjectPropertyValue("Identifier", newValue);
            this.OnPropertyChanged("Identifier");
        }

        /// <summary>
        /// Defaults to the top side when there is no selection; otherwise the value is unboxed to
        /// TBoardSide.
        /// </summary>
        private TBoardSide GetBoardSide()
        {
            if (this.DataObjectsInternal == null)
            {
                return TBoardSide.eBoardSide_Top;
            }
            else
            {
                return (TBoardSide)this.GetDataObjectPropertyValue("BoardSide");
            }
        }

        private void SetBoardSide(TBoardSide newValue)
        {
            this.SetDataObjectPropertyValue("BoardSide", newValue);
            this.OnPropertyChanged("BoardSide");
        }

        /// <summary>
        /// Same pattern as GetX: null without data objects, otherwise a boxed int converted to
        /// SmartNumericValue&lt;int&gt;.
        /// </summary>
        private SmartNumericValue<int> GetStandoffHeight()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("StandoffHeight");
            }
        }

        private void SetStandoffHeight(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("StandoffHeight", newValue);
            this.OnPropertyChanged("StandoffHeight");
        }

        private SmartNumericValue<int> GetOverallHeight()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("OverallHeight");
            }
        }

        private void SetOverallHeight(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("OverallHeight", newValue);
            this.OnPropertyChanged("OverallHeight");
        }

        private SmartNumericValue<int> GetModelStandoffHeight()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("ModelStandoffHeight");
            }
        }

        private void SetModelStandoffHeight(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("ModelStandoffHeight", newValue);
            this.OnPropertyChanged("ModelStandoffHeight");
        }

        /// <summary>
        /// Returns 0 without data objects; otherwise the boxed value must be a uint.
        /// </summary>
        private uint GetBodyColor3D()
        {
            if (this.DataObjectsInternal == null)
            {
                return 0;
            }
            else
            {
                return (uint)this.GetDataObjectPropertyValue("BodyColor3D");
            }
        }

        private void SetBodyColor3D(uint newValue)
        {
            this.SetDataObjectPropertyValue("BodyColor3D", newValue);
            this.OnPropertyChanged("BodyColor3D");
        }

        /// <summary>
        /// Returns false without data objects; otherwise the boxed value must be a bool.
        /// </summary>
        private bool GetOverrideColor()
        {
            if (this.DataObjectsInternal == null)
            {
                return false;
            }
            else
            {
                return (bool)this.GetDataObjectPropertyValue("OverrideColor");
            }
        }

        private void SetOverrideColor(bool newValue)
        {
            this.SetDataObjectPropertyValue("OverrideColor", newValue);
            this.OnPropertyChanged("OverrideColor");
        }

        private string GetTexture()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (string)this.GetDataObjectPropertyValue("Texture");
            }
        }

        private void SetTexture(string newValue)
        {
            this.SetDataObjectPropertyValue("Texture", newValue);
            this.OnPropertyChanged("Texture");
        }

        /// <summary>
        /// The boxed value must be a double, converted to SmartNumericValue&lt;double&gt;; null
        /// without data objects.
        /// </summary>
        private SmartNumericValue<double> GetTextureRotation()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<double>)(double)this.GetDataObjectPropertyValue("TextureRotation");
            }
        }

        private void SetTextureRotation(SmartNumericValue<double> newValue)
        {
            this.SetDataObjectPropertyValue("TextureRotation", newValue);
            this.OnPropertyChanged("TextureRotation");
        }

        /// <summary>
        /// Texture centre and size getters follow the int length pattern, returning null without
        /// data objects.
        /// </summary>
        private SmartNumericValue<int> GetTextureCenterX()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("TextureCenterX");
            }
        }

        private void SetTextureCenterX(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("TextureCenterX", newValue);
            this.OnPropertyChanged("TextureCenterX");
        }

        private SmartNumericValue<int> GetTextureCenterY()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("TextureCenterY");
            }
        }

        private void SetTextureCenterY(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("TextureCenterY", newValue);
            this.OnPropertyChanged("TextureCenterY");
        }

        private SmartNumericValue<int> GetTextureSizeX()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("TextureSizeX");
            }
        }

        private void SetTextureSizeX(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("TextureSizeX", newValue);
            this.OnPropertyChanged("TextureSizeX");
        }

        private SmartNumericValue<int> GetTextureSizeY()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("TextureSizeY");
            }
        }

        private void SetTextureSizeY(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("TextureSizeY", newValue);
            this.OnPropertyChanged("TextureSizeY");
        }

        /// <summary>
        /// Falls back to eGeneric_3DModel without data objects; otherwise the boxed value is
        /// unboxed to T3DModelType.
        /// </summary>
        private T3DModelType GetModelType()
        {
            if (this.DataObjectsInternal == null)
            {
                return T3DModelType.eGeneric_3DModel;
            }
            else
            {
                return (T3DModelType)this.GetDataObjectPropertyValue("ModelType");
            }
        }

        private void SetModelType(T3DModelType newValue)
        {
            this.SetDataObjectPropertyValue("ModelType", newValue);
            this.OnPropertyChanged("ModelType");
        }

        private SmartNumericValue<int> GetCylinderRadius()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("CylinderRadius");
            }
        }

        private void SetCylinderRadius(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("CylinderRadius", newValue);
            this.OnPropertyChanged("CylinderRadius");
        }

        private SmartNumericValue<int> GetCylinderHeight()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("CylinderHeight");
            }
        }

        private void SetCylinderHeight(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("CylinderHeight", newValue);
            this.OnPropertyChanged("CylinderHeight");
        }

        private SmartNumericValue<int> GetSphereRadius()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("SphereRadius");
            }
        }

        private void SetSphereRadius(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("SphereRadius", newValue);
            this.OnPropertyChanged("SphereRadius");
        }

        private SmartNumericValue<double> GetRotationX()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<double>)(double)this.GetDataObjectPropertyValue("RotationX");
            }
        }

        private void SetRotationX(SmartNumericValue<double> newValue)
        {
            this.SetDataObjectPropertyValue("RotationX", newValue);
            this.OnPropertyChanged("RotationX");
        }

        private SmartNumericValue<double> GetRotationY()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<double>)(double)this.GetDataObjectPropertyValue("RotationY");
            }
        }

        private void SetRotationY(SmartNumericValue<double> newValue)
        {
            this.SetDataObjectPropertyValue("RotationY", newValue);
            this.OnPropertyChanged("RotationY");
        }

        private SmartNumericValue<double> GetRotationZ()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<double>)(double)this.GetDataObjectPropertyValue("RotationZ");
            }
        }

        private void SetRotationZ(SmartNumericValue<double> newValue)
        {
            this.SetDataObjectPropertyValue("RotationZ", newValue);
            this.OnPropertyChanged("RotationZ");
        }

        /// <summary>
        /// Returns 0 without data objects; otherwise the boxed value must be a float.
        /// </summary>
        private float GetBodyOpacity3D()
        {
            if (this.DataObjectsInternal == null)
            {
                return 0;
            }
            else
            {
                return (float)this.GetDataObjectPropertyValue("BodyOpacity3D");
            }
        }

        private void SetBodyOpacity3D(float newValue)
        {
            this.SetDataObjectPropertyValue("BodyOpacity3D", newValue);
            this.OnPropertyChanged("BodyOpacity3D");
        }

        /// <summary>
        /// Falls back to eModelSource_Embedded without data objects.
        /// </summary>
        private TModelSource GetModelSource()
        {
            if (this.DataObjectsInternal == null)
            {
                return TModelSource.eModelSource_Embedded;
            }
            else
            {
                return (TModelSource)this.GetDataObjectPropertyValue("ModelSource");
            }
        }

        private void SetModelSource(TModelSource newValue)
        {
            this.SetDataObjectPropertyValue("ModelSource", newValue);
            this.OnPropertyChanged("ModelSource");
        }

        private string GetModelFileName()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (string)this.GetDataObjectPropertyValue("ModelFileName");
            }
        }

        private void SetModelFileName(string newValue)
        {
            this.SetDataObjectPropertyValue("ModelFileName", newValue);
            this.OnPropertyChanged("ModelFileName");
        }

        /// <summary>
        /// Getter only: these identifiers have no Set method, so the grid cannot write them.
        /// </summary>
        private string GetVaultGUID()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (string)this.GetDataObjectPropertyValue("VaultGUID");
            }
        }

        private string GetRevisionGUID()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (string)this.GetDataObjectPropertyValue("RevisionGUID");
            }
        }

        private string GetItemGUID()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (string)this.GetDataObjectPropertyValue("ItemGUID");
            }
        }

        /// <summary>
        /// Returns false without data objects; otherwise the boxed value must be a bool.
        /// </summary>
        private bool GetLocked()
        {
            if (this.DataObjectsInternal == null)
            {
                return false;
            }
            else
            {
                return (bool)this.GetDataObjectPropertyValue("Locked");
            }
        }

        private void SetLocked(bool newValue)
        {
            this.SetDataObjectPropertyValue("Locked", newValue);
            this.OnPropertyChanged("Locked");
        }

        /// <summary>
        /// Same double pattern as the rotations; read-only, with no matching Set method.
        /// </summary>
        private SmartNumericValue<double> GetRotationStep()
        {
            if (this.DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                return (SmartNumericValue<double>)(double)this.GetDataObjectPropertyValue("RotationStep");
            }
        }
    }
}
