/*
 * Manages the list of physical models for a harness source and switches between graphical and
 * physical model display. Both the model list and the visible model type are computed lazily and
 * cached. NotifyPropertiesChanged discards both caches and raises change events, so the next reads
 * rebuild them from the source. SaveSelectedItems and RestoreSelectedItems keep models expanded
 * across such a rebuild by remembering their names: save before the refresh and restore after it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.ViewModels.Utils;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels.Collections
{
    public class SchHarnessPhysicalModelsCollectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Names of models whose details were open, filled by SaveSelectedItems and emptied by
        /// RestoreSelectedItems.
        /// </summary>
        private readonly HashSet<string> expandedModels = new();
        /// <summary>
        /// Null means not yet computed; the getter then fills it from GetVisibleModelType.
        /// </summary>
        private ModelType? visibleModelType;
        private ObservableCollectionEx<SchHarnessPhysicalModelViewModelBase> physicalModels;
        private RelayCommand addItemCommand;

        public SchHarnessPhysicalModelsCollectionViewModel(ISchPhysicalModelSource viewModel)
        {
            ViewModel = viewModel;
        }

        protected ISchPhysicalModelSource ViewModel { get; }

        public Dictionary<ModelType, string> ModelTypes => EnumsDescriptionUtils.ModelTypes;

        public override MeasurementSystem MeasurementSystem => ViewModel.MeasurementSystem;

        public bool IsModelAvailable => ViewModel.IsModelAvailable;

        public bool IsGraphicalModelVisible => VisibleModelType == ModelType.GraphicalModel;

        public bool IsPhysicalModelVisible => VisibleModelType == ModelType.PhysicalModel;

        public ObservableCollectionEx<SchHarnessPhysicalModelViewModelBase> PhysicalModels

        {
            // Built from the source on first read and kept until NotifyPropertiesChanged clears
            // it.
            get => physicalModels ?? (physicalModels = GetPhysicalModels());
        }

        /// <summary>
        /// The can-execute lambda returns true, so the command is always enabled.
        /// </summary>
        public ICommand AddItemCommand => addItemCommand ?? (addItemCommand = new RelayCommand(p => AddPhysicalModel(), param => true, nameof(AddItemCommand), this));

        [HiddenWhenPlacing]
        public ModelType VisibleModelType
        {
            get => visibleModelType ?? (visibleModelType = GetVisibleModelType()).Value;
            // When models are available, every loaded physical model is hidden for the graphical
            // view and shown otherwise. If there are none yet, a new one is added instead. The
            // stored value changes even when no model is available.
            set
            {
                if (IsModelAvailable)
                {
                    if (PhysicalModels.Any())
                    {
                        foreach (SchHarnessPhysicalModelViewModelBase physicalModel in PhysicalModels.Where(physicalModel => physicalModel.PhysicalModel != null))
                        {
                            physicalModel.IsHidden = value == ModelType.GraphicalModel;
                        }
                    }
                    else
                    {
                        AddPhysicalModel();
                    }
                }

                visibleModelType = value;

                OnPropertyChanged(nameof(VisibleModelType));
                OnPropertyChanged(nameof(IsGraphicalModelVisible));
                OnPropertyChanged(nameof(IsPhysicalModelVisible));
            }
        }

        /// <summary>
        /// Also passed to AddPhysicalModel's asynchronous apply call, which lets the list and
        /// visible type be recomputed from the source.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            visibleModelType = null;
            physicalModels = null;
            OnPropertyChanged(nameof(PhysicalModels));
            OnPropertyChanged(nameof(VisibleModelType));
            OnPropertyChanged(nameof(IsModelAvailable));
            OnPropertyChanged(nameof(IsGraphicalModelVisible));
            OnPropertyChanged(nameof(IsPhysicalModelVisible));
        }

        public void SaveSelectedItems()
        {
            foreach (SchHarnessPhysicalModelViewModelBase physicalModel in PhysicalModels)
            {
                if (physicalModel.PhysicalModel != null && physicalModel.ShowDetails)
                {
                    // Models are keyed by their parameter state name, so two models with the same
                    // name share one entry.
                    expandedModels.Add(physicalModel.PhysicalModel.Parameter.GetState_Name());
                }
            }
        }

        public void RestoreSelectedItems()
        {
            foreach (SchHarnessPhysicalModelViewModelBase physicalModel in PhysicalModels)
            {
                string modelName = physicalModel.PhysicalModel?.Parameter.GetState_Name();
                if (modelName != null && expandedModels.Contains(modelName))
                {
                    physicalModel.ShowDetails = true;
                }
            }
            // Cleared so a saved set is restored only once.
            expandedModels.Clear();
        }

        protected virtual ObservableCollectionEx<SchHarnessPhysicalModelViewModelBase> GetPhysicalModels()
        {
            // Numbering starts at 1; for example, three wrappers become items 1, 2 and 3.
            int index = 1;
            ObservableCollectionEx<SchHarnessPhysicalModelViewModelBase> models = new ObservableCollectionEx<SchHarnessPhysicalModelViewModelBase>();
            foreach (SchPhysicalModelWrapper wrapper in ViewModel.PhysicalModels)
            {
                models.Add(CreateViewModel(index++, wrapper));
            }
            return models;
        }

        private ModelType GetVisibleModelType()
        {
            if (IsModelAvailable)
            {
                // Physical is chosen if any model is not hidden. For example, two models with one
                // hidden still give PhysicalModel, and all hidden gives GraphicalModel.
                return PhysicalModels.Any(physicalModel => !physicalModel.IsHidden) ? ModelType.PhysicalModel : ModelType.GraphicalModel;
            }

            return ModelType.GraphicalModel;
        }

        protected void AddPhysicalModel()
        {
            // The new entry is numbered after the existing ones (for example 3 after two), has no
            // wrapper yet and is flagged as loading.
            SchHarnessPhysicalModelViewModelBase newModel = CreateViewModel(PhysicalModels.Count + 1, null);
            newModel.IsLoadingPhysicalModel = true;
            PhysicalModels.Add(newModel);
            // NotifyPropertiesChanged is passed to the async call; when it runs, the cached list
            // holding this placeholder is dropped and the list is rebuilt from the source.
            newModel.ApplySettingsToLayoutDrawingAsync(() => { }, NotifyPropertiesChanged);
        }

        /// <summary>
        /// Virtual so a derived collection can supply its own view model type for each entry.
        /// </summary>
        protected virtual SchHarnessPhysicalModelViewModelBase CreateViewModel(int index, SchPhysicalModelWrapper physicalModel)
        {
            return new SchHarnessPhysicalModelViewModel(index, physicalModel, ViewModel);
        }
    }
}
