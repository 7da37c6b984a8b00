/*
 * Connects the constraints-manager document to the interactive properties panel. It recognises
 * primitives that implement IConstraintsManagerEntity, reads the document's selected entities as
 * the panel's selection, and hands object creation to the injected data object factory. When the
 * panel is visible, it answers the notification codes it registers by asking the view
 * representation service to refresh the selection view. An empty selection never produces a
 * placeholder object.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations.Document;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using InteractiveProperties.Providers.CM.DataModel.Contracts;
using InteractiveProperties.Providers.CM.Views;
using RT_ClientServerInterface;

namespace InteractiveProperties.Providers.CM.Views
{
    internal class CmPropertyProvider : BasePropertyProvider
    {
        /// <summary>
        /// Injected through the constructor; both create-data-object overrides pass their argument
        /// straight to this factory.
        /// </summary>
        private readonly ICmDataObjectFactory dataObjectFactory;
        /// <summary>
        /// Receives every selection-view refresh that ProcessNotification asks for.
        /// </summary>
        private readonly IViewRepresentationService viewRepresentationService;

        public override string Id
        {
            get { return "CM"; }
        }

        public override string ServerName
        {
            get { return "ConstraintsManager"; }
        }

        public CmPropertyProvider(
            ICmDataObjectFactory dataObjectFactory,
            IViewRepresentationService viewRepresentationService)
        {
            this.dataObjectFactory = dataObjectFactory;
            this.viewRepresentationService = viewRepresentationService;
        }

        public override IEnumerable<string> GetNativeDocumentKinds()
        {
            return new[]
            {
                "CmPcbDoc",
            };
        }

        public override bool IsPrimitiveRecognized(object primitive)
        {
            return primitive is IConstraintsManagerEntity;
        }

        /// <summary>
        /// A document that is not an IConstraintsManagerServerDocument, or a null selection, gives
        /// null rather than an empty sequence; selectOriginalPrimitives is ignored. The Select is
        /// deferred, so entities are wrapped only when the caller enumerates.
        /// </summary>
        public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives)
        {
            var selectedEntities = (document as IConstraintsManagerServerDocument)?.GetSelectedEntities();
            return selectedEntities?.Select(o => new FilteredObject(o, false));
        }

        /// <summary>
        /// No empty-selection object is offered: the result is always null with a count of 0.
        /// </summary>
        public override object GetEmptySelectionObject(IServerDocument serverDocument, out int emptySelectionAddedCount)
        {
            emptySelectionAddedCount = 0;
            return null;
        }

        public override IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            return dataObjectFactory.CreateDataObjectFromExternalObject(externalObject);
        }

        public override IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return dataObjectFactory.CreateDataObjectFromExternalProcess(externalProcess);
        }

        /// <summary>
        /// A hidden panel ignores every notification, so no refresh is done while it is hidden.
        /// </summary>
        public override void ProcessNotification(ITypedNotification notification, IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
            if (!panelView.Visible)
            {
                return;
            }

            if (notification is INotificationMessage)
            {
                switch (notification.GetNotificationCode())
                {
                    // Codes 1, 2 and 3 refresh the selection view unconditionally; any other code
                    // does nothing.
                    case 1:
                        viewRepresentationService.UpdateSelectionView(document);
                        break;
                    case 0:
                        // Code 0 refreshes only when at least one entity is selected, so an empty
                        // selection leaves the current view in place.
                        if (IsAnyEntitySelected(document))
                        {
                            viewRepresentationService.UpdateSelectionView(document);
                        }
                        break;
                    case 2:
                        viewRepresentationService.UpdateSelectionView(document);
                        break;
                    case 3:
                        viewRepresentationService.UpdateSelectionView(document);
                        break;
                }
            }
        }

        /// <summary>
        /// Registers the same four codes that ProcessNotification handles, then adds whatever the
        /// base class registers.
        /// </summary>
        public override void RegisterNotification(INotificationCodeList notificationCodeList)
        {
            notificationCodeList.AddNotificationCode(1);
            notificationCodeList.AddNotificationCode(0);
            notificationCodeList.AddNotificationCode(2);
            notificationCodeList.AddNotificationCode(3);
            base.RegisterNotification(notificationCodeList);
        }

        private bool IsAnyEntitySelected(IServerDocument document)
        {
            // The comparison with true turns a null document cast or null selection into false.
            return (document as IConstraintsManagerServerDocument)?.GetSelectedEntities()?.Any() == true;
        }
    }
}
