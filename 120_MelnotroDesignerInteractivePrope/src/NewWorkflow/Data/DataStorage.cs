using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// The new workflow's registry, filled by the providers: document kinds, the view and factory of
    /// each property view model, and the properties each data object type shows.
    /// </summary>
    public class DataStorage
    {
        public static DataStorage Instance { get; } = new DataStorage();

        private readonly Dictionary<string, DocumentKindData> documentKinds = new Dictionary<string, DocumentKindData>();
        private readonly Dictionary<Type, (Type ViewType, IPropVmFactory Factory)> properties = new Dictionary<Type, (Type, IPropVmFactory)>();
        private readonly Dictionary<Guid, PropertyUsage[]> dataObjects = new Dictionary<Guid, PropertyUsage[]>();

        public void RegisterDocumentKindData(DocumentKindData documentKindData)
        {
            documentKinds[documentKindData.DocumentKind] = documentKindData;
        }

        public void RegisterProperty(Type viewModelType, Type viewType, IPropVmFactory factory)
        {
            properties[viewModelType] = (viewType, factory);
        }

        /// <summary>
        /// Registers the property view models, in order, that a data object type (by its GUID) shows.
        /// </summary>
        public void RegisterDataObject(Guid dataObjectId, params Type[] propertyViewModelTypes)
        {
            dataObjects[dataObjectId] = propertyViewModelTypes.Select(t => new PropertyUsage.Builder(t, default).Build()).ToArray();
        }

        /// <summary>
        /// Registers the properties, in order, that a data object type shows, each with its group and
        /// the document kinds it is limited to.
        /// </summary>
        public void RegisterDataObject(Guid dataObjectId, string name, string displayName, IEnumerable<PropertyUsage> propertyUsages,
            Type defaultPropertyViewModelType, string dataObjectTypeName, string viewModelTypeName, string automationName)
        {
            dataObjects[dataObjectId] = propertyUsages.ToArray();
        }

        /// <summary>
        /// Registers a data object type whose panel also has a tab of its own, showing the given
        /// property view model.
        /// </summary>
        public void RegisterDataObjectEx(Guid dataObjectId, string name, string displayName, IEnumerable<PropertyUsage> propertyUsages,
            string dataObjectTypeName, string viewModelTypeName, string automationName,
            (TabGroupData TabGroup, Type ViewModelType) AdditionalGroups = default)
        {
            var usages = propertyUsages.ToList();
            if (AdditionalGroups.ViewModelType != null)
            {
                usages.Add(new PropertyUsage.Builder(AdditionalGroups.ViewModelType, default).WithTabGroup(AdditionalGroups.TabGroup).Build());
            }

            RegisterDataObject(dataObjectId, name, displayName, usages, null, dataObjectTypeName, viewModelTypeName, automationName);
        }

        public void RegisterDataObjectNotCompletelyDefined(Guid dataObjectId, string name, string displayName, IEnumerable<PropertyUsage> propertyUsages)
        {
            RegisterDataObject(dataObjectId, name, displayName, propertyUsages, null, null, null, null);
        }

        public DocumentKindData GetDocumentKindData(string documentKind)
        {
            return documentKind != null && documentKinds.TryGetValue(documentKind, out var data) ? data : null;
        }

        public bool IsDefinedForNewWorkflow(IDataObject dataObject, string documentKind)
        {
            return dataObject != null && GetDocumentKindData(documentKind) != null && dataObjects.ContainsKey(GetObjectTypeId(dataObject));
        }

        /// <summary>
        /// True when the selection is not empty and every object's type is registered.
        /// </summary>
        public bool IsSelectionSetForNewWorkflow(IEnumerable<IDataObject> selection)
        {
            var list = selection.ToList();
            return list.Count > 0 && list.All(o => o != null && dataObjects.ContainsKey(GetObjectTypeId(o)));
        }

        /// <summary>
        /// True when the document kind is registered and it supports every selected host object.
        /// </summary>
        public bool IsSelectionSetForNewWorkflow(IEnumerable<object> externalObjects, string documentKind)
        {
            var supportInfo = GetDocumentKindData(documentKind)?.ExternalObjectSupportInfo;
            var list = externalObjects.ToList();
            return supportInfo != null && list.Count > 0 &&
                   list.All(o => supportInfo.GetExternalObjectSupportInfo(o) != ExternalObjectSupportInfo.None);
        }

        /// <summary>
        /// The properties that all selected objects have in common, in the order of the first object's
        /// registration.
        /// </summary>
        public List<IPropertyViewModelBase> CreateProperties(IDataObject[] selection, IPropertiesSharedData sharedData, string documentKind = null)
        {
            var result = new List<IPropertyViewModelBase>();
            if (selection.Length == 0 || !IsSelectionSetForNewWorkflow(selection))
                return result;

            var common = selection.Select(o => UsedViewModelTypes(o, documentKind))
                .Aggregate(UsedViewModelTypes(selection[0], documentKind), (acc, types) => acc.Intersect(types));
            foreach (var viewModelType in common)
            {
                if (selection.Length > 1 && viewModelType.IsDefined(typeof(ForSingleSelectionOnlyAttribute), true))
                    continue;

                if (properties.TryGetValue(viewModelType, out var property))
                    result.Add(property.Factory.Create(selection, sharedData));
            }

            return result;
        }

        private IEnumerable<Type> UsedViewModelTypes(IDataObject dataObject, string documentKind)
        {
            return dataObjects[GetObjectTypeId(dataObject)].Where(u => u.IsUsedIn(documentKind)).Select(u => u.ViewModelType);
        }

        private static Guid GetObjectTypeId(IDataObject dataObject)
        {
            return (dataObject as Melnotro.Designer.InteractiveProperties.DataModel.BaseDataObject)?.ObjectTypeId ?? dataObject.GetType().GUID;
        }

        public DataTemplate GetViewTemplate(Type viewModelType)
        {
            return viewModelType != null && properties.TryGetValue(viewModelType, out var property)
                ? new DataTemplate(viewModelType) { VisualTree = new FrameworkElementFactory(property.ViewType) }
                : null;
        }
    }
}
