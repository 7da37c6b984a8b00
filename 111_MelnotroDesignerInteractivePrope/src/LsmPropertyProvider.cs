/*
 * Connects layer stack manager documents to the interactive properties panel. It identifies itself
 * by the "LSM" id and "LayerStackManager" server name, lists three native document kinds,
 * recognizes ILayerStackEntity primitives and reads the selected entities from an
 * ILayerStackServerDocument. Creating data objects is handed to the injected factory.
 * Notifications are handled only while the panel is visible; then message notifications with code
 * 1 or 0 refresh the current view or the selection view through the injected view representation
 * service.
 */
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_ClientServerInterface;
using System.Collections.Generic;
using System.Linq;
using Melnotro.LayerStackManager.Integrations;
using Melnotro.LayerStackManager.Integrations.Document;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views
{
  internal class LsmPropertyProvider : BasePropertyProvider
  {
    /// <summary>
    /// Codes compared in ProcessNotification: 1 refreshes the current view and 0 the selection
    /// view.
    /// </summary>
    private const int CurrentViewNotificationCode = 1;
    private const int SelectionViewNotificationCode = 0;

    private readonly ILsmDataObjectFactory dataObjectFactory;
    private readonly IViewRepresentationService viewRepresentationService;

    public override string Id
    {
      get { return "LSM"; }
    }

    public override string ServerName
    {
      get { return "LayerStackManager"; }
    }

    public LsmPropertyProvider(ILsmDataObjectFactory dataObjectFactory, IViewRepresentationService viewRepresentationService)
    {
      this.dataObjectFactory = dataObjectFactory;
      this.viewRepresentationService = viewRepresentationService;
    }

    public override IEnumerable<string> GetNativeDocumentKinds()
    {
      return new string[] { "LsmDoc", "LsmPcbDoc", "LsmDocX" };
    }
    public override bool IsPrimitiveRecognized(object primitive)
    {
      return primitive is ILayerStackEntity;
    }

    public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives)
    {
      // Wraps each selected entity with false as FilteredObject's second argument;
      // selectOriginalPrimitives is not consulted.
      return (document as ILayerStackServerDocument).GetSelectedEntities().Select(o => new FilteredObject(o, false));
    }

    public override object GetEmptySelectionObject(IServerDocument serverDocument, out int emptySelectionAddedCount)
    {
      // Supplies no placeholder object for an empty selection: null, with a count of 0.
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

    public override void ProcessNotification(ITypedNotification notification, IServerDocument document, IInteractivePropertiesPanelView panelView)
    {
      if (!panelView.Visible)
      {
        // don't update view representations when the panel is invisible
        return;
      }

      // Example: code 0 while nothing is selected updates nothing, and code 1 updates the current
      // view whether or not anything is selected. Other codes and notifications that are not
      // INotificationMessage are ignored.
      if (notification is INotificationMessage)
      {
        int notificationCode = notification.GetNotificationCode();
        if (notificationCode == CurrentViewNotificationCode)
        {
          viewRepresentationService.UpdateCurrentView(document);
        }
        if (notificationCode == SelectionViewNotificationCode && IsAnyEntitySelected(document))
        {
          viewRepresentationService.UpdateSelectionView(document);
        }
      }
    }

    private bool IsAnyEntitySelected(IServerDocument document)
    {
      ILayerStackServerDocument doc = document as ILayerStackServerDocument;
      if (document is not ILayerStackServerDocument)
      {
        return false;
      }
      // A null selection and an empty one both give false, because null?.Any() is null and only ==
      // true counts.
      return doc.GetSelectedEntities()?.Any() == true;
    }
  }
}
