/*
 * Presents the 3D model type and model standoff height of one or more selected 3D body data
 * objects, and swaps in a child view model that holds the settings of the chosen type. The shown
 * type is looked up in the static ModelTypes list from the first object's value, or is null when
 * the selection disagrees. SetCurrentModelTypeContainer then builds the matching Generic,
 * Extruded, Cylinder or Sphere container, or none. Writes go through the shared update strategy,
 * which runs a lambda per data object, and are followed by change notifications so bindings
 * re-read the derived values. Refresh, release and search requests are passed on to the current
 * container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentKind;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Interfaces.DataHelpers;
using RT_PCB;
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes
{
    class Body3dModelTypesViewModel : PropertyViewModelBase<Pcb3DBodyDataObject>
    {

        private readonly IUpdateStrategy updateStrategy;
        private readonly SmartNumericDoubleConverter doubleConverter;
        private readonly LengthValueConverter lengthFormatter;

        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IColorService colorService;
        private readonly IVaultHelperService vaultHelperService;
        public Body3dModelTypesViewModel(IReadOnlyList<Pcb3DBodyDataObject> dataObjects,
            SmartNumericDoubleConverter doubleConverter,
            LengthValueConverter lengthFormatter,
            IColorService colorService,
            IVaultHelperService vaultHelperService,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.doubleConverter = doubleConverter;
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;
            this.colorService = colorService;
            this.vaultHelperService = vaultHelperService;
            // Taken from the shared data, so every write from this view model goes through the
            // same strategy as its sibling property view models.
            this.updateStrategy = propertiesSharedData.UpdateStrategy;

            // Must run after the fields above are set, because each container constructor receives
            // the converters, shared data and services; it picks the container for the type
            // already on the objects.
            SetCurrentModelTypeContainer();

            OnDecreaseModelStandoffHeightCommand = new SimpleCommand(OnDecreaseModelStandoffHeight);
            OnIncreaseModelStandoffHeightCommand = new SimpleCommand(OnIncreaseModelStandoffHeight);
        }

        public override string PropAutomationId => "Body3dModelTypes";

        public override Guid[] DependentPropertiesIds => DependentPropertiesIdsStatic;

        /// <summary>
        /// Type GUIDs of the identifier and color-info property view models, reported as dependents
        /// of this property; static, so every instance returns the same array.
        /// </summary>
        private static readonly Guid[] DependentPropertiesIdsStatic = new Guid[]
        {
            typeof(Body3dIdentifierViewModel).GUID,
            typeof(Body3dColorInfoViewModel).GUID
        };

        /// <summary>
        /// Measurement system of the first object; it drives both formatting and parsing of the
        /// standoff height and the size of the step commands.
        /// </summary>
        public MeasurementSystem MeasurementSystem => GetFromFirstObjectChecked(f => f.MeasurementSystem);

        public override void Update()
        {
            // An empty property name tells WPF bindings that every property changed; the container
            // is a separate object and needs its own refresh.
            RaisePropertyChanged(string.Empty);
            CurrentModelTypeContainer?.Update();
        }

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            // The container was built over this view model and is released alongside it.
            CurrentModelTypeContainer?.ReleaseDataObjectsBase();
        }

        /// <summary>
        /// Static and shared by all instances. The ModelType getter returns the entry whose enum
        /// value matches the first object's, so a type not listed here shows as null.
        /// </summary>
        public static IList<Body3dModelTypeViewModel> ModelTypes = new List<Body3dModelTypeViewModel>
        {
            new Body3dModelTypeViewModel(T3DModelType.e3DModelTypeGeneric, Resources.Body3d_3dModelType_Generic),
            new Body3dModelTypeViewModel(T3DModelType.e3DModelTypeExtruded, Resources.Body3d_3dModelType_Extruded),
            new Body3dModelTypeViewModel(T3DModelType.e3DModelTypeCylinder, Resources.Body3d_3dModelType_Cylinder),
            new Body3dModelTypeViewModel(T3DModelType.e3DModelTypeSphere, Resources.Body3d_3dModelType_Sphere)
        };

        protected override void OnSearchTextChanged()
        {
            // The container re-reads SearchText through its notification, while the Generic
            // container alone takes the text explicitly.
            CurrentModelTypeContainer?.RaisePropertyChanged(nameof(CurrentModelTypeContainer.SearchText));
            ModelTypeGenericViewModel?.SetSearchText(SearchText);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // All four type names are searchable whichever type is selected, so searching for any
            // type name still finds this property.
            yield return Resources.Body3d_3dModelType;
            yield return Resources.Body3d_3dModelType_Generic;
            yield return Resources.Body3d_3dModelType_Extruded;
            yield return Resources.Body3d_3dModelType_Cylinder;
            yield return Resources.Body3d_3dModelType_Sphere;

            // The current container adds its own labels, so its settings can be found too; with no
            // container only the strings above are returned.
            if (CurrentModelTypeContainer != null)
            {
                foreach (var searchString in CurrentModelTypeContainer.GetSearchableStrings())
                {
                    yield return searchString;
                }
            }
        }

        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitive;
        }

        public Body3dModelTypeViewModel ModelType
        {
            get
            {
                // A multi-selection with mixed types yields null, so no entry appears selected.
                if (!IsDefinedModelType)
                {
                    return null;
                }

                return ModelTypes.FirstOrDefault(typeVm => typeVm.ModelType == GetFromFirstObjectChecked(f => f.ModelType));
            }
            set
            {

                // Writes the same type to every selected object, making the selection uniform.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, body3d =>
                    {
                        body3d.ModelType = value.ModelType;
                    }, PropertyId, nameof(Pcb3DBodyDataObject.ModelType));

                RaisePropertyChanged(nameof(ModelType));
                RaisePropertyChanged(nameof(IsDefinedModelType));

                // Rebuilt after the write so the container matches the new type; the visibility
                // flags are raised afterwards.
                SetCurrentModelTypeContainer();

                RaisePropertyChanged(nameof(IsVisibleModelTypeGeneric));
                RaisePropertyChanged(nameof(IsVisibleModelTypeExtruded));
                RaisePropertyChanged(nameof(IsVisibleModelTypeCylinder));
                RaisePropertyChanged(nameof(IsVisibleModelTypeSphere));
            }
        }

        public bool IsDefinedModelType => GetIsPropertyValueDefined(body3d => body3d.ModelType);

        private void SetCurrentModelTypeContainer()
        {
            // A null type (undefined selection) falls through to default and leaves no container.
            switch (ModelType?.ModelType)
            {
                case T3DModelType.e3DModelTypeGeneric:
                    CurrentModelTypeContainer = new ModelTypeGenericViewModel(this, doubleConverter, lengthFormatter, propertiesSharedData, colorService, vaultHelperService);
                    break;
                case T3DModelType.e3DModelTypeExtruded:
                    CurrentModelTypeContainer = new ModelTypeExtrudedViewModel(this, doubleConverter, lengthFormatter, propertiesSharedData);
                    break;
                case T3DModelType.e3DModelTypeCylinder:
                    CurrentModelTypeContainer = new ModelTypeCylinderViewModel(this, doubleConverter, lengthFormatter, propertiesSharedData);
                    break;
                case T3DModelType.e3DModelTypeSphere:
                    CurrentModelTypeContainer = new ModelTypeSphereViewModel(this, doubleConverter, lengthFormatter, propertiesSharedData);
                    break;
                default:
                    CurrentModelTypeContainer = null;
                    break;
            }
        }

        /// <summary>
        /// Each flag is true only for the one type shared by the whole selection; for example, all
        /// cylinders makes only the cylinder flag true, and a mix makes all four false.
        /// </summary>
        public bool IsVisibleModelTypeGeneric => IsDefinedModelType && ModelType != null &&
                                                 ModelType.ModelType == T3DModelType.e3DModelTypeGeneric;

        public bool IsVisibleModelTypeExtruded => IsDefinedModelType && ModelType != null &&
                                                 ModelType.ModelType == T3DModelType.e3DModelTypeExtruded;

        public bool IsVisibleModelTypeCylinder => IsDefinedModelType && ModelType != null &&
                                                 ModelType.ModelType == T3DModelType.e3DModelTypeCylinder;

        public bool IsVisibleModelTypeSphere => IsDefinedModelType && ModelType != null &&
                                                  ModelType.ModelType == T3DModelType.e3DModelTypeSphere;

        public ModelTypeContainerViewModel CurrentModelTypeContainer
        {
            get => currentModelTypeContainer;
            private set
            {
                // The four typed accessors derive from this field via a type test, so all of them
                // are notified whenever it changes.
                Set(ref currentModelTypeContainer, value);
                OnPropertyChanged(nameof(ModelTypeGenericViewModel));
                OnPropertyChanged(nameof(ModelTypeExtrudedViewModel));
                OnPropertyChanged(nameof(ModelTypeCylinderViewModel));
                OnPropertyChanged(nameof(ModelTypeSphereViewModel));
            }
        }

        private ModelTypeContainerViewModel currentModelTypeContainer;

        /// <summary>
        /// Non-null only when the current container is of this type; with an Extruded container,
        /// for example, this returns null.
        /// </summary>
        public ModelTypeGenericViewModel ModelTypeGenericViewModel => CurrentModelTypeContainer as ModelTypeGenericViewModel;

        public ModelTypeExtrudedViewModel ModelTypeExtrudedViewModel => CurrentModelTypeContainer as ModelTypeExtrudedViewModel;

        public ModelTypeCylinderViewModel ModelTypeCylinderViewModel => CurrentModelTypeContainer as ModelTypeCylinderViewModel;

        public ModelTypeSphereViewModel ModelTypeSphereViewModel => CurrentModelTypeContainer as ModelTypeSphereViewModel;

        public string ModelStandoffHeightString
        {
            // Formats the first object's internal height value for the current measurement system.
            get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.ModelStandoffHeight), MeasurementSystem);
            set
            {
                // The current per-object heights are passed so the conversion can yield one
                // internal value per object; on failure the converter's message is thrown as a
                // ValidationException and no object is written.
                if (!lengthFormatter.TryConvertBack(value, MeasurementSystem,
                    GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight), out var internalValues, out var error))
                {
                    throw new ValidationException(error);
                }

                SetModelStandoffHeight(internalValues);
            }
        }

        /// <summary>
        /// Step in internal units for the increase and decrease commands, with one value for metric
        /// and another for any other system. It is rebuilt on every read, so it follows a change of
        /// measurement system.
        /// </summary>
        private SmartNumericValue<int> StandoffHeightIncrement => new SmartNumericValue<int>(MeasurementSystem == MeasurementSystem.Metric ? 393701 : 10000);

        public ICommand OnDecreaseModelStandoffHeightCommand { get; }

        public ICommand OnIncreaseModelStandoffHeightCommand { get; }

        public bool IsDefinedModelStandoffHeight => GetIsPropertyValueDefined(body3d => body3d.ModelStandoffHeight);

        private void OnDecreaseModelStandoffHeight()
        {
            // Each object's own height is shifted by the step, so differing heights keep their
            // difference; outside metric, 50000 and 80000 become 40000 and 70000.
            SetModelStandoffHeight(GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight - (int)StandoffHeightIncrement));
        }

        private void OnIncreaseModelStandoffHeight()
        {
            SetModelStandoffHeight(GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight + (int)StandoffHeightIncrement));
        }

        private void SetModelStandoffHeight(Queue<int> values)
        {
            // Each run of the lambda takes the next queued value, so the queue must hold one value
            // per data object, in the order ExecuteUpdate visits them.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, body3d => body3d.ModelStandoffHeight = values.Dequeue(), PropertyId, nameof(Pcb3DBodyDataObject.ModelStandoffHeight));
            // The text and the defined flag both depend on the new heights and are refreshed
            // together.
            RaisePropertyChanged(nameof(ModelStandoffHeightString));
            RaisePropertyChanged(nameof(IsDefinedModelStandoffHeight));
        }
    }
}
