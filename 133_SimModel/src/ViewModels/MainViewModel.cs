/*
 * Drives the simulation model dialog. It holds the chosen model's name, source path, kind, format
 * and quick type, builds an implementation editor through the IRepository, and exposes the
 * resulting parameters and parts for binding. On construction the repository loads its data into
 * this object, and then InitModelOnOpenDialog picks an initialisation path from the stored legacy
 * kind. Later changes come from the browse command, the async model search, the quick-type list,
 * the kind and the format type. Each of these reloads the model file or rebuilds the editor,
 * refreshes the model text and quick type, and validates through the native engine. Three suppress
 * flags stop property writes made by code from re-entering the user-change handlers, and
 * BeginInitialize/EndInitialize switch off change notification during bulk loads.
 */
using Melnotro.Controls.Wpf.Dialogs;
using SimModel.DataModels.ImplementationFiles;
using SimModel.Infrastructure;
using SimModel.Models;
using SimModel.Models.Editors;
using SimModel.Models.Parameters;
using SimModel.Models.Parts;
using SimModel.Properties;
using SimModel.Repositories;
using SimModel.Repositories.SchRepositories;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using DialogResult = System.Windows.Forms.DialogResult;
using Melnotro.Controls.Wpf;

namespace SimModel.ViewModels
{
    /// <summary>
    /// Also acts as the IImplementationDataSource that repository calls such as LoadData, SaveData,
    /// GetParameters and GenerateModelText receive as an argument.
    /// </summary>
    public class MainViewModel : DialogModelBase, IImplementationDataSource
    {
        private const string IntLibExtension = ".IntLib";
        /// <summary>
        /// Component names in the simulation generics library for the legacy current-controlled
        /// sources; InitModelOnOpenDialog picks one of them by the stored kind.
        /// </summary>
        private const string CompNameLegacyCCVS = "CCVS_4pins";
        private const string CompNameLegacyCCCS = "CCCS_4pins";
        private const string GenericModelKindName = "Generic";
        /// <summary>
        /// Compared, ignoring case, with the kind that ModelKindsHandler derives from the stored
        /// legacy kind and subkind.
        /// </summary>
        private const string CurrentDependentVoltageSourceModelKindName = "Current Dependent Voltage Source";
        private const string CurrentDependentCurrentSourceModelKindName = "Current Dependent Current Source";
        /// <summary>
        /// Used both as libraryIdentifier and as ModelSource when a generics component is loaded,
        /// and compared with the library name in ModelLocation.
        /// </summary>
        private const string SimulationGenericsLibrary = "Simulation Generic Components.IntLib";
        /// <summary>
        /// A SPICE prefix equal to this, ignoring case, makes UpdateModelQuickType report a
        /// subcircuit rather than a plain SPICE model.
        /// </summary>
        private const string SpiceSubcircuitPrefix = "X";

        private readonly IRepository repository;
        /// <summary>
        /// Built lazily by the FormatType getter from every value of the enum.
        /// </summary>
        private List<ModelFormatType> formatType;
        private string validation;
        private bool isModelValid;


        /// <summary>
        /// While true, the Set override stores values without raising change notification;
        /// BeginInitialize and EndInitialize toggle it.
        /// </summary>
        private bool initializing;

        private string modelName;
        private ModelSource source;
        /// <summary>
        /// The source the current model was actually taken from, as opposed to Source, which is the
        /// browse target chosen in the UI.
        /// </summary>
        private ModelSource attachedModelSource;

        private string modelSource;
        /// <summary>
        /// Passed to repository.LoadModelFile to locate the model. It is set from selection or
        /// search results, or to the generics library name.
        /// </summary>
        private string libraryIdentifier;
        private ICommand selectModelCommand;
        private ICommand nextPartCommand, prevPartCommand;
        /// <summary>
        /// One-based number of the displayed part; UpdateParts turns it into a zero-based index.
        /// </summary>
        private int currentPartNumber;
        private int totalPartCount;
        private string modelFile;
        private string modelKind;
        private string modelQuickType;
        /// <summary>
        /// When ModelSource equals this path, ignoring case, ModelLocation reports the model as
        /// cached and InitSource keeps it Local.
        /// </summary>
        private string modelCacheLocation;

        /// <summary>
        /// Fallback kind and subkind, used only while no editor exists; see the LegacyModelKind
        /// getter.
        /// </summary>
        private string legacyModelKind;
        private string legacyModelSubKind;
        private ModelFormatType currentFormatType;
        private SchSymbolPartPreviewInfo currentPartInfo;
        private ISimImplementationEditor modelEditor;
        /// <summary>
        /// When false, ValidateModel returns at once and ValidationMessage keeps its current value.
        /// </summary>
        private bool enableModelValidation;
        private ParameterModel currentParameter;
        private PartModel currentPart;

        // suppress modelKind callback OnModelKindChanged() when we change it by code
        private bool suppressModelKind;
        // suppress formatType callback OnFormatTypeChanged() when we change it by code (from Syntax)
        private bool suppressFormatType;
        // suppress modelQuickType callback OnModelQuickTypeChanged() when we change it by code
        private bool suppressModelQuickType;

        /// <summary>
        /// -1 is the starting value and the value written for generics components. Selection and
        /// search results replace it, and GetModelEditor receives it when an editor is built from a
        /// library model.
        /// </summary>
        private int modelType = -1;

        public ObservableCollectionEx<ModelSourceModel> Sources { get; } = new ObservableCollectionEx<ModelSourceModel>();

        /// <summary>
        /// Replaced, not filled, by SetAvailableModelTypes, which the constructor calls.
        /// </summary>
        public ObservableCollection<string> AvailableModelQuickTypes { get; private set; } = new ObservableCollection<string>();

        public ObservableCollectionEx<ParameterModel> ComponentParameters { get; } =
            new ObservableCollectionEx<ParameterModel>();

        public ObservableCollectionEx<ParameterModel> ModelParameters { get; } =
            new ObservableCollectionEx<ParameterModel>();

        /// <summary>
        /// Every parameter from the repository. UpdateParameters splits the same objects into
        /// ModelParameters and ComponentParameters by type.
        /// </summary>
        public ObservableCollectionEx<ParameterModel> Parameters { get; } =
            new ObservableCollectionEx<ParameterModel>();

        /// <summary>
        /// Order matters: InitModelOnOpenDialog reads LegacyModelKind, ModelName and related
        /// values, so LoadData must run on this object before it.
        /// </summary>
        public MainViewModel(IRepository repository, bool enableModelValidation = true) : base(repository.GetDialogCaption())
        {
            this.repository = repository;
            repository.LoadData(this);
            this.enableModelValidation = enableModelValidation;
            InitParameterGroups();
            SetAvailableModelTypes();
            InitModelOnOpenDialog();
        }

        /// <summary>
        /// Builds the filter tree: an all-parameters root with a component group and a model group
        /// as its children.
        /// </summary>
        private void InitParameterGroups()
        {
            AllItemsFilter = new AllParametersGroupItem();
            ElementGroupFilter = new ParameterGroupItem(Resources.ParameterGroup_Component, true);
            ModelGroupFilter = new ParameterGroupItem(Resources.ParameterGroup_Model, true);

            AllItemsFilter.AddChild(ElementGroupFilter);
            AllItemsFilter.AddChild(ModelGroupFilter);
        }

        public AllParametersGroupItem AllItemsFilter { get; private set; }

        public ParameterGroupItem ElementGroupFilter { get; private set; }

        public ParameterGroupItem ModelGroupFilter { get; private set; }

        /// <summary>
        /// Each command is created on first access and then reused, so repeated reads return the
        /// same instance.
        /// </summary>
        public ICommand SelectModelCommand
        {
            get { return selectModelCommand ?? (selectModelCommand = new SimpleCommand(DoSelectModel)); }
        }

        public ICommand NextPartCommand
        {
            get { return nextPartCommand ?? (nextPartCommand = new SimpleCommand(DoNextPart, CanDoNextPart)); }
        }

        public ICommand PrevPartCommand
        {
            get { return prevPartCommand ?? (prevPartCommand = new SimpleCommand(DoPrevPart, CanDoPrevPart)); }
        }

        /// <summary>
        /// Back is allowed only above part 1 and forward only below TotalPartCount, so these
        /// commands keep CurrentPartNumber within 1..TotalPartCount.
        /// </summary>
        private bool CanDoPrevPart()
        {
            return CurrentPartNumber > 1;
        }

        private void DoPrevPart()
        {
            // The number changes first, then the part with that number is looked up; if none
            // matches, CurrentPart becomes null.
            CurrentPartNumber--;
            CurrentPart = Parts.FirstOrDefault(x => x.PartNumber == CurrentPartNumber);
        }

        private bool CanDoNextPart()
        {
            return CurrentPartNumber < TotalPartCount;
        }

        private void DoNextPart()
        {
            CurrentPartNumber++;
            CurrentPart = Parts.FirstOrDefault(x => x.PartNumber == CurrentPartNumber);
        }

        /// <summary>
        /// Opens the repository's model picker for the current Source. On success it clears the
        /// cached and integrated-library state, takes the returned library, path, name and type,
        /// and records Source as the attached source.
        /// </summary>
        private void DoSelectModel()
        {
            var result = repository.TrySelectModel(Source);
            if (result.Success)
            {
                ModelCacheLocation = string.Empty;
                UseIntegratedLibrary = false;

                libraryIdentifier = result.LibraryIdentifier;
                ModelSource = result.ModelPath;
                ModelName = result.ModelName;
                modelType = result.ModelType;
                attachedModelSource = Source;

                // With no model path but a stored implementation file, the model is rebuilt from
                // the file's kind. Otherwise the model file is loaded from the library and the
                // editor is built from it, with parameters reset.
                if (string.IsNullOrEmpty(modelSource) && result.ImplementationFile != null)
                {
                    UpdateModelFromImplementationFile(result.ImplementationFile);
                } 
                else
                {
                    UpdateModelFromLib(true);
                }

                // Applied after the editor exists, because assigning ModelEditor rebuilds
                // Parameters and would discard these values.
                if (result.ImplementationFile != null)
                {
                    UpdateParametersFromImplementationFile(result.ImplementationFile);
                }

                // Port mapping and validation read ModelFile, Parts and the editor, which the
                // updates above produce.
                TrySmartPortMapping();
                UpdateModelQuickType(); // must be after all model init
                ValidateModel();

                TrackModelSelection();
            }
        }

        private void UpdateModelFromImplementationFile(SimImplementationFile implementationFile)
        {
            var storedModelKind = implementationFile.Kind;
            var storedModelSubKind = implementationFile.SubKind;
            // Turns the stored kind and subkind into a model kind name before initialising by
            // kind.
            string modelKind = ModelKindsHandler.GetModelKindByLegacyKind(storedModelKind, storedModelSubKind);

            InitModelByKind(modelKind);
        }

        /// <summary>
        /// Copies stored values onto parameters whose names match, ignoring case. Stored parameters
        /// with no match are skipped, and parameters with no stored value keep their current value.
        /// </summary>
        private void UpdateParametersFromImplementationFile(SimImplementationFile implementationFile)
        {
            var paramCount = implementationFile.ParameterCount;

            for (int i = 0; i < paramCount; i++)
            {
                ImplementationParameter param = implementationFile.GetParameterByIndex(i);

                var parameter =
                    Parameters.FirstOrDefault(
                        x => string.Equals(x.Name, param.Name, StringComparison.OrdinalIgnoreCase));
                if (parameter != null)
                {
                    parameter.Value = param.Value;
                }
            }
        }

        public ModelSource Source
        {
            get { return source; }
            set { Set(ref source, value); }
        }

        /// <summary>
        /// Setting this also moves the browse Source to the same value.
        /// </summary>
        public ModelSource AttachedModelSource
        {
            get { return attachedModelSource; }
            set
            {
                attachedModelSource = value;
                Source = value;
            }
        }

        /// <summary>
        /// Shows the generics component name instead of the model name only when the location
        /// resolves to the generics library message and the handler knows a component name.
        /// </summary>
        public string ModelDisplayName
        {
            get
            {
                // in following code "SimulationGenericsHandler.GetCompNameByModelName(ModelName)",
                // we determine the model is a simulation generic or not by checking the model name,
                // this might cause a proble if a user creates two models with the same names but from different library.
                // We may consider to check the library name also, but because the model names should be unique in case of Intlib is limited to 31 chars. 
                var compNameFromSimGenerics = SimulationGenericsHandler.GetCompNameByModelName(ModelName);
                if (ModelLocation == Resources.Message_ModelSimulationGenericComponents &&
                    !string.IsNullOrEmpty(compNameFromSimGenerics))
                {
                    return compNameFromSimGenerics;
                }
                return ModelName;
            }
        }

        public string ModelName
        {
            get { return modelName; }
            set
            {
                // ModelDisplayName depends on ModelName, so its change is announced here.
                SetAndRun(ref modelName, value, () =>
                {
                    OnPropertyChanged("ModelDisplayName");
                });
            }
        }

        public string ModelSource
        {
            get
            {
                return modelSource;
            }
            set
            {
                // ModelLocation is derived from ModelSource, so it is announced again here.
                SetAndRun(ref modelSource, value, () =>
                {
                    OnPropertyChanged("ModelLocation");
                });
            }
        }

        /// <summary>
        /// Builds a display string from the kind and source, checked in this order: no kind,
        /// generic kind, no source, cached path, IntLib name, and finally the raw path. For
        /// example, a source of C:\Libs\Parts.IntLib gives Parts, but if that same path equals
        /// ModelCacheLocation the cached message wins.
        /// </summary>
        public string ModelLocation
        {
            get
            {
                if (string.IsNullOrEmpty(ModelKind))
                    return Resources.Message_ModelNotSelected;
                if (string.Equals(ModelKind, GenericModelKindName, StringComparison.OrdinalIgnoreCase))
                    return Resources.Message_ModelLegacy;
                if (string.IsNullOrEmpty(ModelSource))
                    return Resources.Message_ModelLocationNotFound;
                
                if (string.Equals(ModelSource, ModelCacheLocation, StringComparison.OrdinalIgnoreCase))
                    return Resources.Message_ModelCached;

                var intLibName = GetIntLibName(ModelSource);
                if (!string.IsNullOrEmpty(intLibName))
                {
                    if (string.Equals(intLibName, SimulationGenericsLibrary, StringComparison.OrdinalIgnoreCase))
                        return Resources.Message_ModelSimulationGenericComponents;
                    return intLibName;
                }

                return ModelSource;
            }
        }

        /// <summary>
        /// Returns the library name for a path that is itself an IntLib (the file name without
        /// extension). For an import helper name of the form library:\document it returns the part
        /// before :\ with .IntLib appended; for anything else it returns an empty string. A drive
        /// path such as C:\x has :\ at index 1 and is rooted, so it is not taken as a helper name;
        /// Foo:\Model.ckt gives Foo.IntLib.
        /// </summary>
        private string GetIntLibName(string modelLocation)
        {
            // if model location itself is an IntLib, return the name
            if (string.Equals(Path.GetExtension(modelLocation), IntLibExtension, StringComparison.CurrentCultureIgnoreCase))
                return Path.GetFileNameWithoutExtension(modelLocation);

            // if model location is an IntLib import helper file name, return the name of the IntLib
            // ("<IntLib-Path>:<doc-name>.<ext>") => (<IntLib-Path>.IntLib)
            var index = modelLocation.IndexOf(":\\", StringComparison.OrdinalIgnoreCase);
            if (index > 1 && !Path.IsPathRooted(modelLocation))
            {
                return modelLocation.Substring(0, index) + IntLibExtension;
            }

            return string.Empty;
        }

        public string ModelFile
        {
            get { return modelFile; }
            set { Set(ref modelFile, value); }
        }
       
        public List<ModelFormatType> FormatType
        {
            get { return formatType ?? (formatType = EnumUtils<ModelFormatType>.GetValues().ToList()); }
        }

        public ModelFormatType CurrentFormatType
        {
            get
            {
                return currentFormatType;
            }
            set
            {
                Set(ref currentFormatType, value);
                // Set runs first so the handler sees the new value. The handler is skipped when
                // the write comes from Syntax.
                if (!suppressFormatType)
                {
                    OnFormatTypeChanged();
                }
            }
        }

        /// <summary>
        /// Rebuilds the editor for the new format. Legacy and generic models are rebuilt from their
        /// kind and library models from the loaded model file text; parameter values are kept
        /// either way. The change is then validated and tracked.
        /// </summary>
        private void OnFormatTypeChanged()
        {
            if (string.Equals(ModelSource, Resources.Message_ModelLegacy, StringComparison.OrdinalIgnoreCase)
                || string.Equals(ModelKind, GenericModelKindName, StringComparison.OrdinalIgnoreCase))
            {
                UpdateModelEditorByKind(false);
            }
            else
            {
                UpdateModelEditorFromLib(false);
            }

            ValidateModel();

            TrackFormatType();
        }

        public string Syntax
        {
            // None maps to an empty string; any other value maps to its enum name.
            get { return CurrentFormatType == ModelFormatType.None ? string.Empty : CurrentFormatType.ToString(); }
            set
            {
                suppressFormatType = true;

                // Parsing ignores case, and text that does not parse becomes None. The flag keeps
                // this write from rebuilding the editor or sending analytics.
                bool isValid = Enum.TryParse(value, true, out ModelFormatType formatType);
                CurrentFormatType = isValid ? formatType : ModelFormatType.None;

                suppressFormatType = false;
            }
        }

        public string ModelCacheLocation
        {
            get { return modelCacheLocation; }
            set { Set(ref modelCacheLocation, value); }
        }
        public string ValidationMessage
        {
            get { return validation; }
            set
            {
                // Also announces ShowValidationMessage, which is true for any non-empty message.
                SetAndRun(ref validation, value, () =>
                {
                    OnPropertyChanged("ShowValidationMessage");
                });
            }
        }

        public bool ShowValidationMessage
        {
            get { return !string.IsNullOrEmpty(ValidationMessage); }
        }

        public bool IsModelValid
        {
            get { return isModelValid; }
            set { Set(ref isModelValid, value); }
        }

        public int CurrentPartNumber
        {
            get { return currentPartNumber; }
            set { Set(ref currentPartNumber, value); }
        }

        public int TotalPartCount
        {
            get { return totalPartCount; }
            set
            {
                // CanExcludePartFromSimulation depends on the count, so it is announced again.
                SetAndRun(ref totalPartCount, value, () =>
                {
                    OnPropertyChanged("CanExcludePartFromSimulation");
                });
            }
        }

        /// <summary>
        /// The repository stores this per part. Setting it rebuilds the part list from the
        /// repository.
        /// </summary>
        public bool ExcludePartFromSimulation
        {
            get
            {
                return repository.IsPartExcluded(CurrentPart);
            }
            set
            {
                repository.ExcludePart(CurrentPart, value);
                UpdateParts();
            }
        }

        public bool CanExcludePartFromSimulation
        {
            // Exclusion is offered only when the component has more than one part.
            get { return TotalPartCount > 1; }
        }

        public string ModelKind
        {
            get { return modelKind; }
            set
            {
                // ModelLocation depends on the kind, so it is announced even when the handler
                // below is suppressed.
                SetAndRun(ref modelKind, value, () =>
                {
                    OnPropertyChanged("ModelLocation");
                });

                // A user change of kind drops the selected model: the name is cleared, the source
                // becomes the legacy message, the editor is rebuilt from the kind with parameter
                // values reset, and the quick type is recomputed. Writes made by code set
                // suppressModelKind to avoid this.
                if (!suppressModelKind)
                {
                    ModelName = string.Empty;
                    ModelSource = Resources.Message_ModelLegacy;

                    UpdateModelByKind(true);
                    UpdateModelQuickType();
                }
            }
        }

        public string ModelQuickType
        {
            get { return modelQuickType; }
            set
            {
                Set(ref modelQuickType, value);

                // Only quick types that map to a generics component trigger a load. The SPICE and
                // template entries leave the model as it is.
                if (!suppressModelQuickType)
                {
                    // if generic/spice, there's only one model type
                    var compName = SimulationGenericsHandler.GetGenericCompNameByModelTypeName(modelQuickType);
                    if (!string.IsNullOrEmpty(compName))
                    {
                        UpdateModelFromSimulationGenericsLibrary(compName, true);
                        TrySmartPortMapping();
                        ValidateModel();
                        TrackModelQuickType();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list in this order: the SPICE model, SPICE subcircuit and template entries,
        /// then one template entry per letter A to Z (26 entries, the template text followed by
        /// (A), (B) and so on), then the quick-access types from the generics handler.
        /// </summary>
        private void SetAvailableModelTypes()
        {
            var defaultModelTypes = new List<string>();
            defaultModelTypes.Add(Resources.ModelType_SpiceModel);
            defaultModelTypes.Add(Resources.ModelType_SpiceSubcircuit);
            defaultModelTypes.Add(Resources.ModelType_ModelTemplate);

            for (char c = 'A'; c <= 'Z'; c++)
            {
                defaultModelTypes.Add(string.Format("{0} ({1})", Resources.ModelType_ModelTemplate, c));
            }

            var quickAccessModelTypes = SimulationGenericsHandler.GetQuickAccessModelTypes();
            defaultModelTypes.AddRange(quickAccessModelTypes);

            AvailableModelQuickTypes = new ObservableCollection<string>(defaultModelTypes);
        }

        public string LegacyModelKind
        {
            // Once an editor exists its kind is returned. The stored field only matters before the
            // first editor, such as when InitModelOnOpenDialog reads it.
            get { return ModelEditor == null ? legacyModelKind : ModelEditor.ModelKind; }
            set { Set(ref legacyModelKind, value); }
        }

        public string LegacyModelSubKind
        {
            get { return ModelEditor == null ? legacyModelSubKind : ModelEditor.ModelSubKind; }
            set { Set(ref legacyModelSubKind, value); }
        }
        /// <summary>
        /// Passed to repository.LoadModelFile; the selection, search and generics paths here reset
        /// it to false.
        /// </summary>
        public bool UseIntegratedLibrary { get; set; }

        public ISimImplementationEditor ModelEditor
        {
            get { return modelEditor; }
            // Each new editor rebuilds the three parameter collections and the part list, so the
            // objects in the old ones are replaced.
            private set
            {
                Set(ref modelEditor, value);

                UpdateParameters();
                UpdateParts();
           }
        }

        public ParameterModel CurrentParameter
        {
            get { return currentParameter; }
            set { Set(ref currentParameter, value); }
        }

        /// <summary>
        /// Shows at most one error: the first one the native verifier reports for the text the
        /// repository generates, or null when there are none, which hides the message. A source
        /// that cannot be found skips verification and shows the not-found description.
        /// </summary>
        public void ValidateModel()
        {
            if (!enableModelValidation)
                return;

            if (ModelLocation == Resources.Message_ModelLocationNotFound)
            {
                ValidationMessage = Resources.Message_ModelDescriptionNotFound;
                return;
            }

            var modeText = repository.GenerateModelText(this);
            var errors = GetModelErrors(modeText);
            ValidationMessage = errors.FirstOrDefault();
        }

        /// <summary>
        /// The native call returns a count and a pointer to an array of that many string pointers.
        /// The pointer array is copied into managed memory, and each entry is read as an ANSI
        /// string in order.
        /// </summary>
        private List<string> GetModelErrors(string modelText)
        {
            IntPtr errorsPtr;
            uint errorsCount;

            SimDataEngineImports.VerifyModel(modelText, out errorsPtr, out errorsCount);

            var errors = new List<string>();

            if (errorsCount > 0)
            {
                IntPtr[] pointersBuffer = new IntPtr[errorsCount];

                Marshal.Copy(errorsPtr, pointersBuffer, 0, pointersBuffer.Length);

                for (int i = 0; i < pointersBuffer.Length; i++)
                {
                    var errMessage = Marshal.PtrToStringAnsi(pointersBuffer[i]);
                    errors.Add(errMessage);
                }
            }

            return errors;
        }

        public PartModel CurrentPart
        {
            get { return currentPart; }
            set
            {
                // A new part refreshes its preview info and announces the exclusion flag again,
                // because that flag is read per part.
                SetAndRun(ref currentPart, value, OnCurrentPartChanged);
            }
        }

        private void OnCurrentPartChanged()
        {
            CurrentPartInfo = repository.GetCurrentPartInfo(currentPart);
            OnPropertyChanged("ExcludePartFromSimulation");
        }

        public ObservableCollection<PartModel> Parts { get; private set; }

        public SchSymbolPartPreviewInfo CurrentPartInfo
        {
            get { return currentPartInfo; }
            set { Set(ref currentPartInfo, value); }
        }

        /// <summary>
        /// Hands this object to the repository to persist, passing true for both flags.
        /// </summary>
        public void AcceptChanges()
        {
            repository.SaveData(this, true, true);
        }

        public void BeginInitialize()
        {
            initializing = true;
        }

        /// <summary>
        /// Raises a change notification named EndInitialize after notifications resume, so
        /// listeners can react once to the bulk load.
        /// </summary>
        public void EndInitialize()
        {
            initializing = false;
            OnPropertyChanged("EndInitialize");
        }

        /// <summary>
        /// During initialization a value is written directly and reported as changed without
        /// raising PropertyChanged. Otherwise the base comparison and notification apply.
        /// </summary>
        protected override bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (initializing)
            {
                field = value;
                return true;
            }

            return base.Set(ref field, value, propertyName);
        }

        /// <summary>
        /// Chooses an initialisation path from the stored legacy kind: generic, one of the two
        /// current-controlled sources, another named kind, or no kind. For another kind the model
        /// file is loaded and an editor is built from its text. The kind that editor reports then
        /// decides between keeping stored values, defaulting a modelless kind, or showing the model
        /// as not found. Each path ends by classifying the attached source and validating.
        /// </summary>
        private void InitModelOnOpenDialog()
        {
            string modelKind = ModelKindsHandler.GetModelKindByLegacyKind(LegacyModelKind,
                LegacyModelSubKind);

            if (string.Equals(modelKind, GenericModelKindName, StringComparison.OrdinalIgnoreCase))
            {
                InitGenericComponent();
            }
            else if (string.Equals(modelKind, CurrentDependentVoltageSourceModelKindName, StringComparison.OrdinalIgnoreCase))
            {
                InitCurrentContolledSource(CompNameLegacyCCVS);
            }
            else if (string.Equals(modelKind, CurrentDependentCurrentSourceModelKindName, StringComparison.OrdinalIgnoreCase))
            {
                InitCurrentContolledSource(CompNameLegacyCCCS);
            }
            else if (!string.IsNullOrEmpty(modelKind))
            {
                // Note: we must load model file to check that model actually exist
                LoadModelFile();
                var modelText = repository.IsModelFileNotEmpty() ? repository.GetModelFileContent() : string.Empty;
                
                // Built without resetting parameters, so the stored values survive into the
                // editor.
                var loadedModelEditor = repository.GetModelEditor(this, ModelName, modelType, modelText, Syntax, false);
                var loadedModelKind = ModelKindsHandler.GetModelKindByLegacyKind(loadedModelEditor.ModelKind, loadedModelEditor.ModelSubKind);
                
                if (loadedModelKind != null)
                {
                    // Model parameters and ports were updated from DesDoc. Load the model file and keep the stored values.
                    InitModelFromFile(loadedModelKind, loadedModelEditor);
                }
                else if (ModelKindsHandler.IsModellessKind(modelKind))
                {
                    // Model don't requires any model to work with and was updated from DesDoc. Init model with default values.
                    InitModelByKind(modelKind);
                }
                else
                {
                    // Model description was not updated from DesDoc. Initialize model panel empy and due to incorrect SubModel field in sim file
                    // show that model is not found.
                    InitModelNotFound(modelKind);
                }
            }
            else
            {
                // With no stored kind, the model is loaded from the library with stored values
                // kept, and the quick type is then derived.
                UpdateModelFromLib(false);
                UpdateModelQuickType();
            }

            InitSource();
            ValidateModel();
        }

        /// <summary>
        /// The kind is written with the handler suppressed so the stored name and source survive.
        /// Then the editor built earlier is adopted, which rebuilds parameters and parts.
        /// </summary>
        private void InitModelFromFile(string loadedModelKind, ISimImplementationEditor loadedModelEditor)
        {
            suppressModelKind = true;
            ModelKind = loadedModelKind;
            suppressModelKind = false;

            ModelEditor = loadedModelEditor;

            UpdateModelFileText();
            UpdateModelQuickType();
        }

        /// <summary>
        /// After the rebuild by kind, all three parameter collections are cleared, so the panel
        /// shows no parameters for a model that was not found.
        /// </summary>
        private void InitModelNotFound(string storedModelkind)
        {
            suppressModelKind = true;
            ModelKind = storedModelkind;
            suppressModelKind = false;

            UpdateModelByKind(false);
            UpdateModelQuickType();

            Parameters.Clear();
            ModelParameters.Clear();
            ComponentParameters.Clear();
        }

        /// <summary>
        /// Used for modelless kinds and implementation files. The source becomes the legacy
        /// message, and the editor is built from the kind with values kept.
        /// </summary>
        private void InitModelByKind(string storedModelkind)
        {
            suppressModelKind = true;
            ModelKind = storedModelkind;
            suppressModelKind = false;

            ModelSource = Resources.Message_ModelLegacy;

            UpdateModelByKind(false);
            UpdateModelQuickType();
        }

        private void InitGenericComponent()
        {
            // Remember; in old versions we did not save SubModel; only SubKind was saved.
            // This means that any model of kind Generic in DesDoc can be both a real model
            // and a scripted model. Therefore we need to look up a scripted model using
            // name of the "root" spice node (could be prefixed and suffixed).

            LoadModelFile();
            // The kind is set with the handler suppressed. The editor is then built from the kind
            // before the model text and quick type, which both read it.
            suppressModelKind = true;
            ModelKind = GenericModelKindName;
            suppressModelKind = false;

            UpdateModelEditorByKind(false);   // Must the first updated event
            UpdateModelFileText();
            UpdateModelQuickType();
        }

        private void InitCurrentContolledSource(string componentName)
        {
            // Note: only for custom parser models: CCCS and CCVS
            UpdateModelFromSimulationGenericsLibrary(componentName, false);
            // The load above builds the editor and parts, and the pin swap below works on those
            // parts.
            UpdateModelQuickType();

            FixCurrentControlledSourcePins();
        }

        /// <summary>
        /// Reclassifies only a source that is currently Local. Models with no kind, a generic kind,
        /// no path or a cached path stay Local; paths under the vault file cache become Server;
        /// IntLib paths become Library; other paths remain Local.
        /// </summary>
        private void InitSource()
        {
            if (AttachedModelSource != Models.ModelSource.Local)
                return;

            if (string.IsNullOrEmpty(ModelKind) || string.Equals(ModelKind, GenericModelKindName, StringComparison.OrdinalIgnoreCase)
                || string.IsNullOrEmpty(ModelSource) || string.Equals(ModelSource, ModelCacheLocation, StringComparison.OrdinalIgnoreCase))
            {
                AttachedModelSource = Models.ModelSource.Local;
                return;
            }

            // When the cache or its base path is unavailable, null propagation leaves the path
            // empty and the check falls through to the IntLib test.
            var vaultCachePath = EDP.Utils.GetEDMS_VaultFileCache()?.GetCacheBasePath();
            if (!string.IsNullOrEmpty(vaultCachePath) && ModelSource.StartsWith(vaultCachePath, StringComparison.OrdinalIgnoreCase))
            {
                AttachedModelSource = Models.ModelSource.Server;
                return;
            }

            if (!string.IsNullOrEmpty(GetIntLibName(ModelSource)))
            {
                AttachedModelSource = Models.ModelSource.Library;
            }
        }

        /// <summary>
        /// On every pin of each part, swaps model pin names at index 1 with 3 and 2 with 4, using
        /// the first pin's list of available names. For example, a pin mapped to ports[1] is
        /// remapped to ports[3]. A part whose list has fewer than five names ends the whole loop.
        /// </summary>
        private void FixCurrentControlledSourcePins()
        {
            foreach (var part in this.Parts)
            {
                var ports = part.Pins.FirstOrDefault()?.AvailableModelPinNames;
                if (ports?.Count < 5)
                    return;

                foreach (var pin in part.Pins)
                {
                    if (string.Equals(pin.ModelPin, ports[1], StringComparison.OrdinalIgnoreCase))
                    {
                        pin.ModelPin = ports[3];
                    }
                    else if (string.Equals(pin.ModelPin, ports[2], StringComparison.OrdinalIgnoreCase))
                    {
                        pin.ModelPin = ports[4];
                    }
                    else if (string.Equals(pin.ModelPin, ports[3], StringComparison.OrdinalIgnoreCase))
                    {
                        pin.ModelPin = ports[1];
                    }
                    else if (string.Equals(pin.ModelPin, ports[4], StringComparison.OrdinalIgnoreCase))
                    {
                        pin.ModelPin = ports[2];
                    }
                }
            }
        }

        /// <summary>
        /// Order matters. The model file is loaded first, which may rewrite ModelSource to where it
        /// was found. Then the editor is built from the file text and the model text is extracted.
        /// Finally the kind is derived from the editor and written without triggering the kind
        /// handler; an unknown kind becomes empty.
        /// </summary>
        private void UpdateModelFromLib(bool resetParameterValues)
        {
            // Loading model setts basic properties of the model: Name, Source and ModelFile.
            LoadModelFile();

            // Model Editor is created by Model File content and model properties.
            UpdateModelEditorFromLib(resetParameterValues);

            UpdateModelFileText();
            var modelKind = ModelKindsHandler.GetModelKindByLegacyKind(ModelEditor.ModelKind,
                ModelEditor.ModelSubKind);
            suppressModelKind = true;
            ModelKind = modelKind ?? string.Empty;
            suppressModelKind = false;
        }

        /// <summary>
        /// The repository's model file is cleared first, so UpdateModelFileText shows the
        /// not-required or not-found message instead of stale text.
        /// </summary>
        private void UpdateModelByKind(bool resetParameterValues)
        {
            ClearModelFile();
            UpdateModelEditorByKind(resetParameterValues);

            UpdateModelFileText();
        }

        /// <summary>
        /// Points the library, source and name at the generics library entry for the given
        /// component and marks the source as Library. It then loads the model through the library
        /// path.
        /// </summary>
        public void UpdateModelFromSimulationGenericsLibrary(string componentName, bool resetParameterValues)
        {
            ModelCacheLocation = string.Empty;
            UseIntegratedLibrary = false;

            libraryIdentifier = SimulationGenericsLibrary;
            ModelSource = SimulationGenericsLibrary;
            ModelName = SimulationGenericsHandler.GetGenericSimModelNameByCompName(componentName);
            modelType = -1;
            AttachedModelSource = Models.ModelSource.Library;

            UpdateModelFromLib(resetParameterValues);
        }

        /// <summary>
        /// Chooses the text shown for the model: the editor's netlist template for generic kinds,
        /// the named model and its dependencies extracted from the loaded file, the not-required
        /// message for legacy sources, or else the not-found message.
        /// </summary>
        private void UpdateModelFileText()
        {
            // if model kind is generic, we should not load the empty template
            if (string.Equals(ModelKind, GenericModelKindName, StringComparison.OrdinalIgnoreCase))
            {
                ModelFile = ModelEditor.NetlistTemplate;
                return;
            }

            if (repository.IsModelFileNotEmpty())
            {
                // if there is file containing generic description of a simulation model
                // extruct this model description
                var modelFileContent = repository.GetModelFileContent();
                ModelFile = SimDataEngineImports.ExtractModelWithDependencies(modelFileContent, ModelName, -1);
            }
            else if(string.Equals(ModelSource, Resources.Message_ModelLegacy, StringComparison.OrdinalIgnoreCase))
            {
                ModelFile = Resources.Message_ModelNotRequired;
            }
            else
            {
                ModelFile = Resources.Message_ModelNotFound;
            }
        }

        /// <summary>
        /// Derives the quick type from the current model. Generics components map to their
        /// quick-access type. Generic kinds map to the template entry plus the editor's SPICE
        /// prefix, so prefix Q gives the template text followed by (Q). Everything else becomes
        /// SPICE subcircuit when the prefix is X and SPICE model otherwise. The suppress flag keeps
        /// this write from reloading the generics library.
        /// </summary>
        private void UpdateModelQuickType()
        {
            suppressModelQuickType = true;

            var compName = SimulationGenericsHandler.GetCompNameByModelName(ModelName);
            // if can be from simulation generics library, then ModelType should exist in the consant list in SimulationGenericsHnadler.cs
            if (!string.IsNullOrEmpty(compName))
            {
                ModelQuickType = SimulationGenericsHandler.GetQuickAccessModelTypeByCompName(compName);
            }
            else if (string.Equals(ModelKind, GenericModelKindName, StringComparison.OrdinalIgnoreCase))
            {
                var templateText = Resources.ModelType_ModelTemplate;

                if (!string.IsNullOrEmpty(ModelEditor?.SpicePrefix))
                    templateText += " (" + ModelEditor.SpicePrefix + ")";

                ModelQuickType = templateText;
            }
            else
            {
                var isSpiceSubcircit = string.Equals(ModelEditor.SpicePrefix, SpiceSubcircuitPrefix, StringComparison.OrdinalIgnoreCase);
                ModelQuickType = isSpiceSubcircit ? Resources.ModelType_SpiceSubcircuit : Resources.ModelType_SpiceModel;
            }

            suppressModelQuickType = false;
        }

        /// <summary>
        /// Does nothing without a model name. Otherwise ModelSource is replaced by the path where
        /// the repository found the model.
        /// </summary>
        private void LoadModelFile()
        {
            // Only search for model file if model is selected.
            if (!string.IsNullOrEmpty(ModelName))
            {
                repository.LoadModelFile(UseIntegratedLibrary, libraryIdentifier, ModelName, modelSource);
                // it is to make sure no model editors popup when the model is selected and then undo with the diaglog still open
                ModelSource = repository.GetModelFoundInPath(ModelName);
            }
        }

        private void ClearModelFile()
        {
            repository.ClearModelFile();
        }
        private void UpdateModelEditorByKind(bool resetParameterValues)
        {
            ModelEditor = repository.GetModelEditor(this, ModelKind, Syntax, resetParameterValues);
        }

        // Creates model editor based on model file.
        private void UpdateModelEditorFromLib(bool resetParameterValues)
        {
            var modelText = repository.IsModelFileNotEmpty() ? repository.GetModelFileContent() : string.Empty;
            ModelEditor = repository.GetModelEditor(this, ModelName, modelType, modelText, Syntax, resetParameterValues);
        }

        /// <summary>
        /// Rebuilds all three collections from the repository. Parameters of Model type go to
        /// ModelParameters and all other types go to ComponentParameters.
        /// </summary>
        private void UpdateParameters()
        {
            Parameters.Clear();
            ModelParameters.Clear();
            ComponentParameters.Clear();

            Parameters.AddRange(repository.GetParameters(this));

            foreach (var param in Parameters)
            {
                if(param.Type == ParameterModelType.Model)
                {
                    ModelParameters.Add(param);
                }
                else
                {
                    ComponentParameters.Add(param);
                }
            }
        }

        /// <summary>
        /// Keeps the same part position across rebuilds. CurrentPartNumber 3 gives index 2, which
        /// is used if the new list has at least three parts. Otherwise, or when the number is 0,
        /// the first part is chosen, or null for an empty list.
        /// </summary>
        private void UpdateParts()
        {
            var currentPartIdx = CurrentPartNumber - 1;

            Parts = new ObservableCollectionEx<PartModel>(repository.GetParts(ModelEditor));
            CurrentPart = 0 <= currentPartIdx && currentPartIdx < Parts.Count ? Parts[currentPartIdx] : Parts.FirstOrDefault();
        }

        /// <summary>
        /// Feature names are dotted strings such as BrowseModel.Source.Library; an unmapped source
        /// gives an empty suffix.
        /// </summary>
        private void TrackModelSelection()
        {
            string feature = "BrowseModel.Source." + GetSourceNameForAnalytics(Source);
            TrackFeature(feature);
        }

        private void TrackModelQuickType()
        {
            string feature = "ChooseModelType." + ModelQuickType;
            TrackFeature(feature);
        }

        private void TrackFormatType()
        {
            string feature = "FormatType." + GetFormatTypeNameForAnalytics(CurrentFormatType);
            TrackFeature(feature);
        }

        private void TrackFeature(string feature)
        {
            // Every feature is reported under the Simulation.UI.SimModel category.
            DXP.GlobalVars.Client.GetClientAPI().GetAnalyticsMonitor().TrackFeature("Simulation.UI.SimModel", feature);
        }

        private string GetSourceNameForAnalytics(ModelSource source)
        {
            switch (source)
            {
                case Models.ModelSource.Local:
                    return "Local";
                case Models.ModelSource.Library:
                    return "Library";
                case Models.ModelSource.Server:
                    return "Server";
                case Models.ModelSource.Octopart:
                    return "Octopart";
                default:
                    return string.Empty;
            }
        }

        private string GetFormatTypeNameForAnalytics(ModelFormatType formatType)
        {
            switch (formatType)
            {
                case ModelFormatType.MixedSim:
                    return "MixedSim";
                case ModelFormatType.LTSpice:
                    return "LTSpice";
                case ModelFormatType.PSpice:
                    return "PSpice";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Lets the repository match model ports to the parts' pins, using the current editor,
        /// model name and model text.
        /// </summary>
        private void TrySmartPortMapping()
        {
            repository.TrySmartPortMapping(ModelEditor, Parts, ModelName, ModelFile);
        }

        /// <summary>
        /// Searches only through the schematic repository and only for single-part components;
        /// other cases return the empty result. On success it takes the found model as
        /// DoSelectModel does, using the given source. It then reloads from the library with
        /// parameters reset and applies the returned pin order to the current part.
        /// </summary>
        public async Task<ModelSearchResult> TryFindModelAsync(string searchName, CancellationToken cancellationToken,
            ModelSource source)
        {
            var schRepository = repository as SchRepository;
            if (schRepository == null)
            {
                return ModelSearchResult.EmptyResult;
            }

            if (Parts.Count > 1)
                return ModelSearchResult.EmptyResult;

            var orderedPins = repository.GetPinNamesForPart(CurrentPart);
            var result = await schRepository.TryFindModelAsync(searchName, orderedPins, cancellationToken, source);
            if (result.Success)
            {
                ModelCacheLocation = string.Empty;
                UseIntegratedLibrary = false;

                libraryIdentifier = result.ModelSelectionResult.LibraryIdentifier;
                ModelSource = result.ModelSelectionResult.ModelPath;
                ModelName = result.ModelSelectionResult.ModelName;
                modelType = result.ModelSelectionResult.ModelType;
                AttachedModelSource = source;

                UpdateModelFromLib(true);
                // Applied after the reload, because the editor rebuild replaces the part list and
                // the current part.
                repository.SetPinOrderForPart(CurrentPart, result.PinOrder);

                return result;
            }
            
            return ModelSearchResult.EmptyResult;
        }
    }
}
