/*
 * Connects the "SD" domain to the interactive properties panel. It supplies the domain id, its one
 * native document kind and the unit converter registration, and it hands data-object creation to
 * the injected factory. Selection and the empty-selection object are read from the system design
 * server document. Incoming notifications refresh views through the injected view representation
 * service, and they are ignored while the panel is hidden. A selection change refreshes the
 * selection view once for each distinct server document owning a selected primitive. A primitive
 * change refreshes the current view of the document that was passed in.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;

using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel.Contracts;

using RT_ClientServerInterface;

using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD
{
    /// <summary>
    /// Id and ServerName both return the same domain constant, so the provider is known by one name
    /// in both roles.
    /// </summary>
    internal class SdPropertyProvider : BasePropertyProvider, IPropertyProvider
    {
        private readonly ISdDataObjectFactory dataObjectFactory;
        private readonly IViewRepresentationService viewRepresentationService;

        public SdPropertyProvider(
            ISdDataObjectFactory dataObjectFactory,
            IViewRepresentationService viewRepresentationService)
        {
            this.dataObjectFactory = dataObjectFactory;
            this.viewRepresentationService = viewRepresentationService;
        }

        public override string Id => DomainName;
        public override string ServerName => DomainName;

        private const string DomainName = "SD";
        private const string DocumentName = "SdDoc";

        public override ValueConverterRegistry GetValueConverterRegistry()
        {
            var valueConverters = new ValueConverterRegistry();
            // This key is the same string that SdArcViewModel and SdCircleViewModel put in their
            // ConverterType attributes on coordinate and radius properties.
            valueConverters.Add("SystemDesignUnitValueConverter", typeof(SystemDesignUnitValueConverter));
            return valueConverters;
        }

        public override IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            return dataObjectFactory.CreateDataObjectFromExternalObject(externalObject);
        }

        public override IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return dataObjectFactory.CreateDataObjectFromExternalProcess(externalProcess);
        }

        public override bool IsPrimitiveRecognized(object primitive)
        {
            // The provider claims a primitive only if it is a system design drawing primitive.
            return primitive is Rt_SystemDesign.IDrawingPrimitive;
        }

        public override IEnumerable<string> GetNativeDocumentKinds()
        {
            return new[] { DocumentName };
        }

        public override object GetEmptySelectionObject(IServerDocument serverDocument, out int emptySelectionAddedCount)
        {
            // No placeholder selection is added, so the count stays 0. The document object itself
            // stands in for an empty selection.
            emptySelectionAddedCount = 0;
            var sdDocument = serverDocument as Rt_SystemDesign.ISystemDesignServerDrawingDocument;
            return sdDocument.GetCurrentDocument();
        }

        public override void ProcessNotification(ITypedNotification notification, IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
            if (!panelView.Visible)
            {
                return;
            }

            if (notification is Rt_SystemDesign.ISelectionChangedMessage selectionChanged)
            {
                var primitives = selectionChanged.GetPrimitives();
                // Distinct collapses repeats, so three selected primitives spread over two
                // documents give two selection-view updates, not three.
                var documents = primitives.Select(primitive => primitive.GetGraphicalDocument().GetServerDocument()).Distinct().ToArray();
                foreach (var notifiedDoc in documents)
                {
                    this.viewRepresentationService.UpdateSelectionView(notifiedDoc);
                }
            }

            // This is a separate check rather than an else branch, so a notification that
            // implements both message interfaces triggers both updates.
            if (notification is Rt_SystemDesign.IDrawingPrimitiveChangedMessage)
            {
                this.viewRepresentationService.UpdateCurrentView(document);
            }
        }

        public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives)
        {
            var sdDocument = document as Rt_SystemDesign.ISystemDesignServerDrawingDocument;

            // Select is deferred, so the selection is read from the document only when the caller
            // enumerates the result.
            return sdDocument!.GetSelectedDrawingObjects().Select(o => new FilteredObject(o));
        }
    }
}
