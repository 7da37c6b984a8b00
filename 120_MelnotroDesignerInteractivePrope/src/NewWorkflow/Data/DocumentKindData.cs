using System;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// What the new workflow knows of one document kind: its shared data and which host objects it
    /// supports.
    /// </summary>
    public class DocumentKindData
    {
        private readonly Func<IPropertiesSharedData> createSharedData;
        private readonly Func<ISelectionFilterAdapter> getSelectionFilter;
        private readonly object resourceDictionary;

        public DocumentKindData(string documentKind, Func<IPropertiesSharedData> createSharedData, IExternalObjectSupportInfo externalObjectSupportInfo)
        {
            DocumentKind = documentKind;
            this.createSharedData = createSharedData;
            ExternalObjectSupportInfo = externalObjectSupportInfo;
        }

        public DocumentKindData(string documentKind, Func<ISelectionFilterAdapter> getSelectionFilter, Func<IPropertiesSharedData> createSharedData,
            ResourceDictionary resourceDictionary, IExternalObjectSupportInfo externalObjectSupportInfo)
            : this(documentKind, createSharedData, externalObjectSupportInfo)
        {
            this.getSelectionFilter = getSelectionFilter;
            this.resourceDictionary = resourceDictionary;
        }

        /// <summary>
        /// The views' resources that the document kind's property views share. Kept as an object, so
        /// the class loads where WPF doesn't.
        /// </summary>
        public ResourceDictionary ResourceDictionary => (ResourceDictionary)resourceDictionary;

        /// <summary>
        /// The host's selection filter of the document kind, read again on each call; null when the
        /// kind has none.
        /// </summary>
        public ISelectionFilterAdapter GetSelectionFilter() => getSelectionFilter?.Invoke();

        public string DocumentKind { get; }

        public IExternalObjectSupportInfo ExternalObjectSupportInfo { get; }

        public IPropertiesSharedData CreateSharedData() => createSharedData?.Invoke();
    }
}
