using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// What the new workflow knows of one document kind: its shared data and which host objects it
    /// supports.
    /// </summary>
    public class DocumentKindData
    {
        private readonly Func<IPropertiesSharedData> createSharedData;

        public DocumentKindData(string documentKind, Func<IPropertiesSharedData> createSharedData, IExternalObjectSupportInfo externalObjectSupportInfo)
        {
            DocumentKind = documentKind;
            this.createSharedData = createSharedData;
            ExternalObjectSupportInfo = externalObjectSupportInfo;
        }

        public string DocumentKind { get; }

        public IExternalObjectSupportInfo ExternalObjectSupportInfo { get; }

        public IPropertiesSharedData CreateSharedData() => createSharedData?.Invoke();
    }
}
