/*
 * Selects given schematic objects in their documents and notifies the views. Each public method
 * groups target graphical objects by document, then calls InvokeNavigateTo once per document. That
 * method replaces the document's selection with the grouped objects while the selection filter is
 * disabled. It then restores the filter and ends the update batch. Finally, NotifyView forces a
 * selection-changed notification, sends a select notification to the server document and, if
 * asked, shows the document. Objects without a document are dropped.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services
{
    public class NavigationSchService : INavigationSchService
    {
        public void NavigateToObjects(IEnumerable<INavigableDataObject> navigableObjects, bool reverse = false, bool showDocument = false)
        {
            if (navigableObjects == null)
            {
                return;
            }

            var navigableObjectsList = navigableObjects.ToList();

            // The document list may include null, which InvokeNavigateTo skips. Distinct makes
            // each document's selection be replaced only once.
            var documents = navigableObjectsList.Select(x => x.CurrentDocument).Distinct().ToArray();

            var documentToGraphicalObjects = new Dictionary<ISchDocument, List<IGraphicalObject>>();
            foreach (var navObject in navigableObjectsList.Where(x => x.CurrentDocument != null))
            {
                if (!documentToGraphicalObjects.ContainsKey(navObject.CurrentDocument))
                {
                    documentToGraphicalObjects.Add(navObject.CurrentDocument, new List<IGraphicalObject>());
                }

                // Both wrapped objects must be present. With reverse set, the object itself is
                // selected; otherwise its container is selected.
                if (navObject.WrappedGraphicalObject != null && navObject.WrappedContainerGraphicalObject != null)
                {
                    documentToGraphicalObjects[navObject.CurrentDocument]
                        .Add(reverse ? navObject.WrappedGraphicalObject : navObject.WrappedContainerGraphicalObject);
                }
            }

            // A document whose objects all failed the check still has an empty list, so its
            // selection is cleared and nothing is selected.
            foreach (var document in documents)
            {
                InvokeNavigateTo(document, documentToGraphicalObjects, showDocument);
            }

            return;
        }

        public void NavigateToObjectsWithParameter(IEnumerable<INavigableToParameterDataObject> navigableObjects, string propertyName)
        {
            if (navigableObjects == null)
            {
                return;
            }

            var navigableObjectsList = navigableObjects.ToList();

            var documents = navigableObjectsList.Select(x => x.CurrentDocument).Distinct().ToArray();

            var documentToGraphicalObjects = new Dictionary<ISchDocument, List<IGraphicalObject>>();
            foreach (var navObject in navigableObjectsList.Where(x => x.CurrentDocument != null))
            {
                if (!documentToGraphicalObjects.ContainsKey(navObject.CurrentDocument))
                {
                    documentToGraphicalObjects.Add(navObject.CurrentDocument, new List<IGraphicalObject>());
                }

                // The parameter is looked up even when the wrapped object is null, but it is only
                // added when the wrapped object and the parameter are present.
                var objectToNavigate = navObject.GetParameterByName(propertyName);
                if (navObject.WrappedGraphicalObject != null && objectToNavigate != null)
                {
                    documentToGraphicalObjects[navObject.CurrentDocument].Add(objectToNavigate);
                }
            }

            foreach (var document in documents)
            {
                // The document is never brought to the front from this path.
                InvokeNavigateTo(document, documentToGraphicalObjects, false);
            }

            return;
        }

        public void NavigateToObject(IGraphicalObject graphicalObject, bool showDocument)
        {
            // A null object, or one without a document, does nothing.
            var document = graphicalObject?.GetDocument();
            if (document == null)
            {
                return;
            }

            var documentToGraphicalObjects = new Dictionary<ISchDocument, List<IGraphicalObject>>();
            documentToGraphicalObjects[document] = new List<IGraphicalObject>() { graphicalObject };
            InvokeNavigateTo(document, documentToGraphicalObjects, showDocument);
        }

        private static void InvokeNavigateTo(ISchDocument document,
                                             Dictionary<ISchDocument, List<IGraphicalObject>>
                                                 documentToGraphicalObjects, bool showDocument)
        {
            if (document == null)
            {
                return;
            }

            var selectedObjects = document.GetState_SelectedObjects();
            var selectionFilter = document.GetState_SelectionFilter();
            // The filter state is saved so the finally block can restore it. EndUpdate also runs
            // there even if adding an object throws.
            var isFilterEnabled = selectionFilter.GetState_Enabled();
            selectedObjects.BeginUpdate();
            selectionFilter.SetState_Enabled(false);
            try
            {
                // Clearing first makes navigation replace the current selection rather than extend
                // it.
                selectedObjects.Clear();

                if (documentToGraphicalObjects.ContainsKey(document))
                {
                    foreach (var graphObj in documentToGraphicalObjects[document])
                    {
                        selectedObjects.Add(graphObj);
                    }
                }
            }
            finally
            {
                selectionFilter.SetState_Enabled(isFilterEnabled);
                selectedObjects.EndUpdate();
            }

            // Notification runs only after the update batch has ended, so views see the finished
            // selection.
            NotifyView(selectedObjects, document, showDocument);
        }

        public void NavigateToParentObject(INavigableDataObject navigableObject)
        {
            if (navigableObject?.CurrentDocument == null)
            { 
                return;
            }

            var document = navigableObject.CurrentDocument;
            var documentToGraphicalObjects = new Dictionary<ISchDocument, List<IGraphicalObject>>();

            if (!documentToGraphicalObjects.ContainsKey(navigableObject.CurrentDocument))
            {
                documentToGraphicalObjects.Add(navigableObject.CurrentDocument, new List<IGraphicalObject>());
            }

            // Only the wrapped object itself is selected, whereas NavigateToObjects selects its
            // container unless reverse is set.
            if (navigableObject.WrappedGraphicalObject != null)
            {
                documentToGraphicalObjects[navigableObject.CurrentDocument].Add(navigableObject.WrappedGraphicalObject);
            }

            InvokeNavigateTo(document, documentToGraphicalObjects, false);
        }

        private static void NotifyView(ISelectedObjects selectedObjects, ISchDocument document, bool showDocument)
        {
            selectedObjects.ForceSelectionChangedNotify();

            // If the server document is not an IServerDocument, no view notification is sent and
            // showDocument has no effect.
            if (document.ServerDocument() is RT_ClientServerInterface.IServerDocument doc)
            {
                doc.NotifyViews(new DXP.ViewNotification(DXP.TViewNotification.VN_Select));
                if (showDocument)
                {
                    // With no client, the document is not shown, but the select notification has
                    // already been sent.
                    DXP.GlobalVars.Client?.ShowDocument(doc);
                }
            }
        }
    }
}
