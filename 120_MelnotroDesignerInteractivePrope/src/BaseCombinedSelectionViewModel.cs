/*
 * Presents a selection of several objects, possibly of different runtime types, as one editable
 * view model by wrapping one strictly typed inner view model per data object type. Assigning
 * DataObjects groups the selected objects by exact runtime type and hands each group to the inner
 * model for that type. The shown property list is the intersection of the inner types' properties,
 * minus those hidden for multiselection or whose PropertyGroupAttribute group id differs from the
 * first type's. Reads come from the first inner model or are summarized across all of them, while
 * writes fan out to every inner model inside a BeginUpdate/EndUpdate bracket. Property lists are
 * computed once and cached, and ICustomTypeDescriptor exposes the combined list as property
 * descriptors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.AutoComplete.Model;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Type = System.Type;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Combined view model over a fixed set of inner view models supplied at construction; most
    /// single-valued queries (measurement system, system name, IntelliSense, update bracketing) are
    /// answered by the first inner model only.
    /// </summary>
    public class BaseCombinedSelectionViewModel : BaseViewModel, ICustomTypeDescriptor, ICombinedViewModel,
        INavigableViewModel, IIntelliSenseSourceProvider
    {
        /// <summary>
        /// True when the current selection holds more than one runtime type; set by the DataObjects
        /// setter and read by IsHiddenForMultiselection.
        /// </summary>
        private bool isSelectedDissimilarObjects;
        private string modelId;
        private IEnumerable<StrictlyTypedViewModel> innerViewModels;
        private ICommand navigateToObjectCommand;
        private ViewModelPropertyCollection propertyList;
        private ViewModelPropertyCollection exceptPropertyList;
        /// <summary>
        /// Per inner view model runtime type, the wrapped public properties of that type; built
        /// lazily through AllPropertyList.
        /// </summary>
        private Dictionary<Type, List<IViewModelProperty>> allPropertyList;

        public BaseCombinedSelectionViewModel(IEnumerable<StrictlyTypedViewModel> innerViewModels)
        {
            // Materializes the sequence once so later repeated enumerations see the same inner
            // models.
            var vms = innerViewModels as IList<StrictlyTypedViewModel> ?? innerViewModels.ToList();
            this.innerViewModels = vms;
            // Type names are sorted before joining so the id depends only on the set of types, not
            // their order: inner types named B and A both give "A-B".
            var names = vms.Select(v => v.DataObjectType.Name).ToList();
            names.Sort();
            modelId = string.Join("-", names.ToArray());
        }

        public IEnumerable<StrictlyTypedViewModel> InnerViewModels => innerViewModels;

        public override string DataObjectTypeDisplayName => $"Multiple objects";

        public bool IsVerticesHidden => MultiSelectionMode || IsPlacing;


        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty));

        private void NavigateToProperty(string parameter)
        {
        }

        public bool CanNavigateToObject => false;


        /// <summary>
        /// Built once and cached. Walks the types in AllPropertyList order, keeps properties
        /// present in every type, and drops any whose group id differs from the first type's.
        /// Example: first type has A (group 0) and B (group 1); second has A (0), B (2) and C (0).
        /// B is grouped out because 2 differs from 1, C survives the group check but not the
        /// intersection, so the result is {A}.
        /// </summary>
        public override IViewModelPropertyCollection GetPropertyList()
        {
            if (propertyList != null)
                return propertyList;

            // Name to group id for the first type's visible properties; later types are compared
            // against this map.
            Dictionary<string, int> allPropsInFistDocGroups = new Dictionary<string, int>();
            // Names already dropped for a group mismatch; they are filtered out of every later
            // type before the check.
            Dictionary<string, object> groupedOutProps = new Dictionary<string, object>();
            bool firstType = true;
            foreach (Type dataObjectType in AllPropertyList.Keys)
            {
                List<IViewModelProperty> props = AllPropertyList[dataObjectType].Where(p => !IsHiddenForMultiselection(p.UnderlyingProperty) && !groupedOutProps.ContainsKey(p.Name)).ToList();
                if (firstType)
                {
                    allPropsInFistDocGroups = props.ToDictionary(p => p.Name, p => GetPropertyGroup(p.UnderlyingProperty));
                }

                // Iterates a copy because props is modified inside the loop, and removing from the
                // list being enumerated would throw.
                List<IViewModelProperty> allPropListCopy = props.ToList();
                if (!firstType)
                    foreach (IViewModelProperty prop in allPropListCopy)
                    {
                        int id = 0;
                        // A name missing from the first type leaves id at 0, so it is compared as
                        // if it belonged to group 0.
                        allPropsInFistDocGroups.TryGetValue(prop.Name, out id);
                        int groupId = GetPropertyGroup(prop.UnderlyingProperty);
                        if (id != groupId)
                        {
                            props.Remove(prop);
                            groupedOutProps.Add(prop.Name, null);
                        }
                    }

                // Null only on the first type, because of the early return above; later types
                // narrow the list by intersection.
                if (propertyList == null)
                {
                    propertyList = new ViewModelPropertyCollection();
                    propertyList.AddRange(props);
                }
                else
                {
                    // Intersect keeps the order of the existing list and compares elements with
                    // their default equality.
                    var intersection = propertyList.Intersect(props);
                    propertyList = new ViewModelPropertyCollection(intersection);
                }

                firstType = false;
            }
            SetInitialState();
            // Prompts WPF to re-query command CanExecute states now that the property set is
            // known.
            CommandManager.InvalidateRequerySuggested();
            return propertyList;
        }

        /// <summary>
        /// Every per-type property that is not in the combined list, gathered across all types and
        /// cached; computing it forces GetPropertyList first.
        /// </summary>
        public override IViewModelPropertyCollection GetExceptPropertyList()
        {
            if (exceptPropertyList != null)
                return exceptPropertyList;

            exceptPropertyList = new ViewModelPropertyCollection();
            var inclPropList = GetPropertyList().ToList();
            foreach (KeyValuePair<Type, List<IViewModelProperty>> kpl in AllPropertyList)
            {
                exceptPropertyList.AddRange(kpl.Value.Except(inclPropList));
            }

            return exceptPropertyList;
        }


        /// <summary>
        /// If every inner model can summarize the property, the first one names the value property
        /// and summarizes the values read from all inner models; otherwise the first model's own
        /// value is returned, or null when there are no inner models.
        /// </summary>
        public override object GetPropertyValue(string propertyName)
        {
            StrictlyTypedViewModel firstViewModel = innerViewModels.FirstOrDefault();

            if (innerViewModels != null && innerViewModels.Any() && innerViewModels.All(x => x.IsSummarizableProperty(propertyName)))
            {
                string valuePropName = firstViewModel?.GetSummarizeValueProperty(propertyName);
                return firstViewModel?.Summarize(propertyName, innerViewModels.Select(x => x.GetPropertyValue(valuePropName)).ToArray());
            }

            return firstViewModel?.GetPropertyValue(propertyName);
        }


        /// <summary>
        /// Writes only on a real change: a non-null value that differs from the current one, any
        /// value when the current value is not defined (inner models disagree), or clearing a
        /// non-null value to null. Example: current 5 and defined, writing 5 is skipped; current 5
        /// but not defined, writing 5 goes through.
        /// </summary>
        public override void SetPropertyValue(string propertyName, object value)
        {
            IViewModelProperty currentValue = GetPropertyByName(propertyName);
            if ((value != null && (!value.Equals(currentValue.Value) || !currentValue.ValueDefined)) || (currentValue.Value != null && value == null))
            {
                AnalyticsService.ReportCombinedSelectionPropertyEditing(this, propertyName);
                var start = StartRecordTime();
                // Brackets the fan-out so the inner models receive all writes as one update; the
                // finally ensures EndUpdate runs even if a setter throws.
                BeginUpdate();
                try
                {
                    foreach (var viewModel in innerViewModels)
                    {
                        viewModel.SetPropertyValue(propertyName, value);
                    }
                }
                finally
                {
                    EndUpdate(true);
                }
                // Recomputes the defined state only after all inner models have been written, then
                // refreshes dependents and raises the change.
                SetValueDefined(propertyName);
                UpdateDependentProperties(propertyName);
                StopRecordTime(start, propertyName);
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Only the first inner model is put into update mode; with no inner models this does
        /// nothing.
        /// </summary>
        public override void BeginUpdate()
        {
            if (innerViewModels == null)
                return;
            var first = innerViewModels.FirstOrDefault();
            if (first == null)
                return;
            first.BeginUpdate();
        }

        /// <summary>
        /// The reload argument is not passed on; the first inner model's EndUpdate runs with its
        /// own default.
        /// </summary>
        public override void EndUpdate(bool reload = true)
        {
            if (innerViewModels == null)
                return;
            var first = innerViewModels.FirstOrDefault();
            if (first == null)
                return;
            first.EndUpdate();
        }

        [ViewGeneratorIgnore]
        public override IEnumerable<IDataObject> DataObjects
        {
            get
            {
                return DataObjectsInternal;
            }
            set
            {
                // A null assignment clears only the inner models that are not shown and skips the
                // property list refresh.
                DataObjectsInternal = value;
                if (DataObjectsInternal == null)
                {
                    foreach (var viewModel in innerViewModels)
                    {
                        if (!viewModel.IsShown)
                            viewModel.DataObjects = null;
                    }
                    return;
                }

                // Groups the selection by exact runtime type, so an object matches only the inner
                // model whose DataObjectType is that same type.
                var dataObjects = new Dictionary<Type, List<IDataObject>>();
                foreach (var dataObject in DataObjectsInternal)
                {
                    if (!dataObjects.ContainsKey(dataObject.GetType()))
                        dataObjects.Add(dataObject.GetType(), new List<IDataObject>());
                    dataObjects[dataObject.GetType()].Add(dataObject);
                }

                isSelectedDissimilarObjects = dataObjects.Count > 1;

                foreach (var viewModel in innerViewModels)
                {
                    // Inner models whose type has no selected objects receive null.
                    var selectedItems = dataObjects.ContainsKey(viewModel.DataObjectType)
                        ? dataObjects[viewModel.DataObjectType]
                        : null;
                    viewModel.DataObjects = selectedItems;
                }

                // The property list is refreshed after every inner model has its objects, because
                // exclusion and defined state read from them.
                UpdatePropertyList();
                SetInitialState();

                OnPropertyChanged(nameof(DataObjects));
                OnPropertyChanged(nameof(ObjectCount));
            }
        }

        /// <summary>
        /// Detaches wrapper handlers before cleaning up the inner models, then drops the selection.
        /// </summary>
        public override void ImmediateCleanupExternalObjects()
        {
            UnsubscribeWrappers();
            foreach (var innerViewModel in innerViewModels)
            {
                innerViewModel.ImmediateCleanupExternalObjects();
            }
            DataObjectsInternal = null;
        }


        /// <summary>
        /// Marks each combined property excluded if the first inner model's type has no public
        /// property of that name, if it is hidden for multiselection, or if any inner model
        /// excludes it, then recomputes its defined state.
        /// </summary>
        private void UpdatePropertyList()
        {
            foreach (IViewModelProperty property in GetPropertyList())
            {
                var piFirst = innerViewModels?.FirstOrDefault()?.GetType().GetProperty(property.Name);
                bool isExcluded = piFirst == null || IsHiddenForMultiselection(piFirst) || IsAdvancedPropertyExcluded(property);

                property.Excluded = isExcluded;
                SetValueDefined(property);
            }
        }

        /// <summary>
        /// Excluded as soon as any inner model excludes the property for combined selection;
        /// otherwise the base rule decides.
        /// </summary>
        public override bool IsAdvancedPropertyExcluded(IViewModelProperty property)
        {
            foreach (var viewModel in innerViewModels)
            {
                if (viewModel.IsCombinedSelectionPropertyExcluded(property))
                    return true;
            }
            return base.IsAdvancedPropertyExcluded(property);
        }

        /// <summary>
        /// Concatenates the wrappers of every inner model in inner-model order.
        /// </summary>
        public override IEnumerable<object> GetPropertyValueWrappers(string propName)
        {
            var wrappers = new List<object>();
            foreach (var viewModel in innerViewModels)
            {
                wrappers.AddRange(viewModel.GetPropertyValueWrappers(propName));
            }
            return wrappers;
        }

        /// <summary>
        /// Looks up the cached combined list, so GetPropertyList must have run first; a name not in
        /// the list is ignored.
        /// </summary>
        protected override void SetValueDefined(string propName)
        {
            var vmProperty = propertyList.FirstOrDefault(p => p.Name == propName);
            if (vmProperty != null)
            {
                SetValueDefined(vmProperty);
            }
        }

        /// <summary>
        /// Properties with a wrapper-defined value get their defined state from SetDefinedValue
        /// over the wrappers of all inner models, passing false when excluded and null otherwise.
        /// Other properties are defined only if not excluded and all inner models agree, and that
        /// result is copied to each inner model's property of the same name.
        /// </summary>
        protected override void SetValueDefined(IViewModelProperty prop)
        {
            var wrapperDefinedValue = prop.GetValueAsWrapperDefinedValue();

            if (wrapperDefinedValue != null)
            {
                var propertyValueWrappers = GetPropertyValueWrappers(prop.Name);
                if (prop.Excluded)
                {
                    prop.ValueDefined =
                        wrapperDefinedValue.SetDefinedValue(false, propertyValueWrappers);
                    return;
                }

                prop.ValueDefined =
                    wrapperDefinedValue.SetDefinedValue(
                        null,
                        propertyValueWrappers);
                return;
            }

            prop.ValueDefined = !prop.Excluded && GetPropertyValueDefined(prop);
            foreach (var viewModel in innerViewModels)
            {
                var p = viewModel.GetPropertyByName(prop.Name);
                if (p != null) p.ValueDefined = prop.ValueDefined;
            }
        }

        /// <summary>
        /// When any inner model restricts the values, the result is the intersection of every
        /// model's values: {A,B,C} and {B,C,D} give {B,C}. If any model returns null, the result is
        /// null. Without restriction, the first model's values are used.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            if (innerViewModels.Any(x => x.UseRestrictedPossibleValues(prop)))
            {
                IEnumerable<object> possibleValues = null;
                foreach (var viewModel in innerViewModels)
                {
                    var values = viewModel.GetPropertyPossibleValues(prop);
                    if (values != null)
                    {
                        possibleValues = possibleValues != null ? possibleValues.Intersect(values) : values;
                    }
                    else
                    {
                        return null;
                    }
                }

                return possibleValues;
            }

            return innerViewModels.FirstOrDefault().GetPropertyPossibleValues(prop);
        }


        /// <summary>
        /// Uses the first inner model's system name, falling back to the base name when there are
        /// none.
        /// </summary>
        protected override string GetSystemViewModelName()
        {
            var firstViewModel = innerViewModels.FirstOrDefault();
            if (firstViewModel != null)
                return firstViewModel.GetSystemName();

            return base.GetSystemViewModelName();
        }


        [ViewGeneratorIgnore]
        public override int ObjectCount
        {
            // Sum of the inner models' counts, so it reflects the whole selection across types.
            get
            {
                int val = 0;
                foreach(var viewModel in innerViewModels)
                {
                    val += viewModel.ObjectCount;
                }
                return val; 
            }
        } 


        Dictionary<Type, List<IViewModelProperty>> AllPropertyList => allPropertyList ?? (allPropertyList = GetAllPropertyLists());

        /// <summary>
        /// For each inner model, wraps every public property of its runtime type that lacks
        /// ViewGeneratorIgnore. Because each list is keyed by runtime type, two inner models of the
        /// same type would make Add throw.
        /// </summary>
        private Dictionary<Type, List<IViewModelProperty>> GetAllPropertyLists()
        {
            Dictionary<Type, List<IViewModelProperty>> allPropertyLists = new Dictionary<Type, List<IViewModelProperty>>();
            foreach (var viewModel in innerViewModels)
            {
                var propertyInfos = viewModel.GetType().GetProperties()
                    .Where(p => !p.GetCustomAttributes(typeof (ViewGeneratorIgnoreAttribute), false).Any()).ToList();
                List<IViewModelProperty> list = new List<IViewModelProperty>();
                foreach (PropertyInfo propertyInfo in propertyInfos)
                {
                    var prop = CreateViewModelProperty(propertyInfo);
                    list.Add(prop);
                }
                allPropertyLists.Add(viewModel.GetType(), list);
            }
            return allPropertyLists;
        }

        /// <summary>
        /// Properties without the attribute fall into group 0, so all ungrouped properties match
        /// each other.
        /// </summary>
        private int GetPropertyGroup(PropertyInfo prop)
        {
            var groupAttr = prop.GetCustomAttribute(typeof (PropertyGroupAttribute), false) as PropertyGroupAttribute;
            return groupAttr == null ? 0 : groupAttr.GroupId;
        }

        /// <summary>
        /// These ICustomTypeDescriptor members pass true for noCustomTypeDesc, so TypeDescriptor
        /// reads plain metadata instead of calling back into this descriptor.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Only the combined property list is exposed; each entry becomes a
        /// ViewModelPropertyDescriptor bound to this combined model.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            var properties = GetPropertyList();
            var propDescriptors = new List<PropertyDescriptor>();
            propDescriptors.AddRange(properties.Select(p => new ViewModelPropertyDescriptor(p, this)).ToArray());
            return new PropertyDescriptorCollection(propDescriptors.ToArray());
        }

        /// <summary>
        /// The attribute filter is ignored, and the full combined list is returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// Defined only if every inner model reports the property defined and all their values are
        /// equal by object.Equals to the first model's value: values 3, 3, 4 give false. With no
        /// inner models the result is true.
        /// </summary>
        public override bool GetPropertyValueDefined(IViewModelProperty prop)
        {
            if (!InnerViewModels.All(vm => vm.GetPropertyValueDefined(prop)))
                return false;
            
            object value = null;
            // Despite its name, the flag records that the first value has already been seen.
            bool first = false;
            foreach (var vm in InnerViewModels)
            {
                var current = vm.GetPropertyValue(prop.Name);
                if (first && !object.Equals(value, current))
                    return false;
                if (!first)
                {
                    first = true;
                    value = current;
                }
            }
            return true;
        }


        /// <summary>
        /// Replays a wrapper change on every inner model inside one update bracket and marks the
        /// event handled.
        /// </summary>
        void ViewModelWrapperPropertyChangeHandler(object sender, WrapperPropertyChangeEventArg e)
        {
            try
            {
                BeginUpdate();
                foreach (StrictlyTypedViewModel innerViewModel in innerViewModels)
                {
                    innerViewModel.ProcessWrapperPropertyChange(e.ViewModelPropertyName, e.Wrapper, e.WrapperPropertyName);
                }
                e.Handled = true;
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Always hidden with HiddenForMultiselection; with
        /// HiddenForMultiselectionDissimilarObjects, hidden only while the selection mixes runtime
        /// types.
        /// </summary>
        private bool IsHiddenForMultiselection(PropertyInfo propertyInfo)
        {
            if (propertyInfo.GetCustomAttributes(typeof(HiddenForMultiselectionAttribute), false).Any())
            {
                return true;
            }

            if (isSelectedDissimilarObjects &&
                propertyInfo.GetCustomAttributes(typeof(HiddenForMultiselectionDissimilarObjectsAttribute), false)
                    .Any())
            {
                return true;
            }

            return false;
        }

        [ViewGeneratorIgnore]
        public override MeasurementSystem MeasurementSystem => innerViewModels.FirstOrDefault().MeasurementSystem;


        public override string ModelId => modelId;


        public override void Unload()
        {
            base.Unload();
            UnsubscribeWrappers();
        }


        /// <summary>
        /// Unsubscribing before subscribing keeps exactly one handler per inner model across
        /// repeated reloads.
        /// </summary>
        protected override void OnReload()
        {
            base.OnReload();
            UnsubscribeWrappers();
            SubscribeWrappers();
        }


        private void SubscribeWrappers()
        {
            if (innerViewModels != null)
            {
                foreach (StrictlyTypedViewModel innerViewModel in innerViewModels)
                {
                    innerViewModel.WrapperPropertyChange += ViewModelWrapperPropertyChangeHandler;
                }
            }
        }

        private void UnsubscribeWrappers()
        {
            if (innerViewModels != null)
            {
                foreach (StrictlyTypedViewModel innerViewModel in innerViewModels)
                {
                    innerViewModel.WrapperPropertyChange -= ViewModelWrapperPropertyChangeHandler;
                }
            }
        }


        public IEnumerable<IViewModel> GetChildModelsWithProperty(string propName)
        {
            return InnerViewModels.Where(vm => vm.GetPropertyByName(propName) != null);
        }

        /// <summary>
        /// True when every child exposing the property has it defined, including when no child has
        /// it.
        /// </summary>
        public bool GetChildModelsPropertyValueDefined(string propName)
        {
            return GetChildModelsWithProperty(propName).Cast<BaseViewModel>().All(vm => vm.GetPropertyValueDefined(vm.GetPropertyByName(propName)));
        }

        /// <summary>
        /// Value from the first child that exposes the property, or null if none does.
        /// </summary>
        public object GetChildModelsPropertyValue(string propName)
        {
            var m = GetChildModelsWithProperty(propName).Cast<BaseViewModel>().FirstOrDefault();
            return m?.GetPropertyByName(propName).Value;
        }


        /// <summary>
        /// Updating while any inner model is updating; false when there are no inner models.
        /// </summary>
        public override bool IsUpdating => innerViewModels?.Any(vm => vm.IsUpdating) ?? false;

        /// <summary>
        /// IntelliSense is served by the first inner model if it implements the interface;
        /// otherwise the members below return null or do nothing.
        /// </summary>
        private IIntelliSenseSourceProvider GetIntelliSenseSourceProvider()
        {
            return innerViewModels.FirstOrDefault() as IIntelliSenseSourceProvider;
        }

        public IEnumerable<IIntelliSenseSourceObject> GetSourceObjects()
        {
            return GetIntelliSenseSourceProvider()?.GetSourceObjects();
        }

        public string GetComponentText(string contentID)
        {
            return GetIntelliSenseSourceProvider()?.GetComponentText(contentID);
        }

        public void Navigate(string content)
        {
            GetIntelliSenseSourceProvider()?.Navigate(content);
        }
    }
}
