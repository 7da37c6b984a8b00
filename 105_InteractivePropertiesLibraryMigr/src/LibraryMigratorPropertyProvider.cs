/*
 * Connects the library migrator to the properties panel. It identifies itself and its document
 * kind as LibraryMigrator and accepts migrator entities as primitives. It reads the selection from
 * the migrator's server document and refreshes the selection view on selection-change
 * notifications. Creating data objects is handed off to the injected factory.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using LibraryMigrator.Contracts.Integration;
using LibraryMigrator.Contracts.Interfaces;

namespace InteractiveProperties.LibraryMigrator.DataModel
{
    internal class LibraryMigratorPropertyProvider : BasePropertyProvider
    {
        private readonly ILibraryMigratorDataObjectFactory dataObjectFactory;
        private readonly Interfaces.ILibraryMigratorViewProvider viewProvider;
        private readonly IViewRepresentationService viewRepresentationService;

        public LibraryMigratorPropertyProvider(ILibraryMigratorDataObjectFactory dataObjectFactory, Interfaces.ILibraryMigratorViewProvider viewProvider,
            IViewRepresentationService viewRepresentationService)
        {
            this.dataObjectFactory = dataObjectFactory;
            this.viewProvider = viewProvider;
            this.viewRepresentationService = viewRepresentationService;
        }

        /// <summary>
        /// The provider id, server name and only native document kind all use the same
        /// LibraryMigrator string.
        /// </summary>
        public override string Id => "LibraryMigrator";
        public override string ServerName => "LibraryMigrator";

        public override IEnumerable<string> GetNativeDocumentKinds()
        {
            return new[] { "LibraryMigrator" };
        }

        public override IViewProvider GetViewProvider()
        {
            return viewProvider;
        }

        public override bool IsPrimitiveRecognized(object primitive)
        {
            return primitive is ILibraryMigratorEntity;
        }

        public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(RT_ClientServerInterface.IServerDocument document, bool selectOriginalPrimitives)
        {
            // The document is cast with as, so a document that is not an
            // ILibraryMigratorServerDocument causes a NullReferenceException.
            // selectOriginalPrimitives is ignored, and each entity is wrapped with false. The
            // Select is deferred, so entities are wrapped only when the caller enumerates the
            // result.
            var primitives = (document as ILibraryMigratorServerDocument).GetSelectedEntities()
                                                                        .Select((o) => new FilteredObject(o, false));

            return primitives;
        }

        public override void ProcessNotification(RT_ClientServerInterface.ITypedNotification notification, RT_ClientServerInterface.IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
            // Nothing is refreshed while the panel is hidden, and notifications that arrive then
            // have no later effect here.
            if (!panelView.Visible)
            {
                return;
            }

            // Both the notification type and its SelectionChanged code must match; other codes
            // arriving through the same interface are ignored.
            if (notification is global::LibraryMigrator.Contracts.Interfaces.INotificationSelectionChanged
                && notification.GetNotificationCode() == (int)global::LibraryMigrator.Contracts.Interfaces.NotificationSelectionChangedCode.SelectionChanged)
            {
                viewRepresentationService.UpdateSelectionView(document);
            }
        }

        public override IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            return dataObjectFactory.CreateDataObjectFromExternalObject(externalObject);
        }

        public override IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return dataObjectFactory.CreateDataObjectFromExternalProcess(externalProcess);
        }
    }
}
