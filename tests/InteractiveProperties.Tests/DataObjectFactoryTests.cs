/*
 * Resolves the data object factory from DataModelDependencyContainerConfigurator over a manager
 * holding three providers in order: int, string, object. It checks how the factory routes work.
 * Creating a data object and applying changes go to the first provider that recognises the object.
 * Settings reach every provider that takes them. It also checks that the event aggregator is one
 * shared instance.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_ClientServerInterface;
using Xunit;

namespace InteractiveProperties.Tests
{
    public class DataObjectFactoryTests
    {
        /// <summary>
        /// Keeps the external object it was made from, so the test can see which object was
        /// wrapped.
        /// </summary>
        private class DataObject : BaseDataObject
        {
            public object Source;
        }

        /// <summary>
        /// Recognises only instances of one type and logs the calls it receives, which shows where
        /// the factory routed each call.
        /// </summary>
        private class Provider : BasePropertyProvider, IPropertyProviderEx
        {
            private readonly System.Type recognized;
            public readonly List<string> Calls = new List<string>();

            public Provider(System.Type recognized)
            {
                this.recognized = recognized;
            }

            public override string Id => recognized.Name;
            public override string ServerName => recognized.Name;
            /// <summary>
            /// Returns null for any other object, which lets the factory move on to the next
            /// provider.
            /// </summary>
            public override IDataObject CreateDataObjectFromExternalObject(object externalObject) =>
                recognized.IsInstanceOfType(externalObject) ? new DataObject { Source = externalObject } : null;
            public override IDataObject CreateDataObjectFromExternalProcess(object externalProcess) => null;
            public override IEnumerable<string> GetNativeDocumentKinds() => new[] { recognized.Name };
            public override bool IsPrimitiveRecognized(object primitive) => recognized.IsInstanceOfType(primitive);
            public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives) => Enumerable.Empty<FilteredObject>();
            public override void ApplyChangesFromDataObject(object originalObject, object newObject, System.Action action = null) => Calls.Add("apply " + newObject);
            public void SetSettingsToDataObject(IDataObject dataObject, Dictionary<string, string> viewSettings) => Calls.Add("settings");
        }

        /// <summary>
        /// Only Providers and RegisterProvider do anything; the lookups by document kind or by
        /// document always return null.
        /// </summary>
        private class Manager : IPropertyProviderManager
        {
            public List<IPropertyProvider> List = new List<IPropertyProvider>();
            public IEnumerable<IPropertyProvider> Providers => List;
            public void Initialize(IEnumerable<IPropertyProvider> providers) { }
            public void PrepareProviderForDocumentKind(string kind) { }
            public IPropertyProvider GetProviderByDocumentKind(string kind) => null;
            public IPropertyProvider GetProviderByDocument(IServerDocument document) => null;
            public void RegisterProvider(IPropertyProvider provider) => List.Add(provider);
        }

        [Fact]
        public void TheFirstProviderThatKnowsAnObjectHandlesIt()
        {
            var manager = new Manager();
            var numbers = new Provider(typeof(int));
            var texts = new Provider(typeof(string));
            var anything = new Provider(typeof(object));
            manager.List.AddRange(new[] { numbers, texts, anything });

            var builder = new ContainerBuilder();
            builder.RegisterInstance(manager).As<IPropertyProviderManager>();
            DataModelDependencyContainerConfigurator.Configure(builder);
            var container = builder.Build();
            var factory = container.Resolve<IDataObjectFactory>();

            // The int provider refuses "pad", so the string provider, listed before the object
            // one, builds the data object.
            var dataObject = (DataObject)factory.CreateDataObjectFromExternalObject("pad");
            Assert.Equal("pad", dataObject.Source);

            // The same factory also serves the dialog interface used below.
            var dialogFactory = (IDialogDataObjectFactoryEx)factory;
            dialogFactory.ApplyChangesFromDataObject("pad", "via");
            dialogFactory.SetSettingsToDataObject(dataObject, new Dictionary<string, string>());

            // Settings reached all three providers. The apply for "pad" went only to the string
            // provider, because the object provider comes after it.
            Assert.Equal(new[] { "settings" }, numbers.Calls);
            Assert.Equal(new[] { "apply via", "settings" }, texts.Calls);
            Assert.Equal(new[] { "settings" }, anything.Calls);
            // Two resolves return the same instance, so the aggregator is a single shared
            // registration.
            Assert.Same(container.Resolve<IEventAggregator>(), container.Resolve<IEventAggregator>());
        }
    }
}
