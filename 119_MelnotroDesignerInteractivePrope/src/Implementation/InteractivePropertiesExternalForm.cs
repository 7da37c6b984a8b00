/*
 * Connects a host-side holder of selected primitives to a properties panel. The constructor
 * registers the form as the holder's listener. Each SelectionChanged call wraps the holder's
 * current primitives as data objects and shows them either through the panel's new-workflow view
 * or through a view model rendered into an element host. The older path reuses two cached view
 * models, one for an empty selection and one for any non-empty selection, and only the second
 * reports edits back to the holder through ChangedPrimitives. ParentWindowDestroyed tears this
 * down in the reverse order.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.OptionsPages.Service;
using DXP;
using RT_ClientServerInterface;
using RT_IPP;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Melnotro.OptionsPages.Service.Services;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using RT_ProductFeatureInterfaces;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class InteractivePropertiesExternalForm : ExternalForm, IInteractivePropertiesListener
    {
        private readonly IDataObjectFactory dataObjectFactory;
        private readonly IViewModelService viewModelService;
        private readonly IViewRepresentationService viewRepresentationService;
        private readonly string documentKind;
        
        private readonly IInteractivePropertiesHolder ippHolder;
        private readonly InteractivePropertiesPanelForm panelForm;
        private readonly IndexedElementHost elementHost;

        private IViewModel viewModelInstance;
        private IViewModel viewModelEmptyInstance;

        public InteractivePropertiesExternalForm(InteractivePropertiesPanelForm panelForm,
            IInteractivePropertiesHolder ippHolder,
            IDataObjectFactory dataObjectFactory,
            IViewModelService viewModelService,
            IViewRepresentationService viewRepresentationService,
            string documentKind)
            : base(panelForm)
        {
             this.dataObjectFactory = dataObjectFactory;
             this.viewModelService = viewModelService;
             this.viewRepresentationService = viewRepresentationService;
             this.documentKind = documentKind;
             

            this.ippHolder = ippHolder;
            this.panelForm = panelForm;
            // Registration makes the holder call back into SelectionChanged; it is undone in
            // ParentWindowDestroyed.
            ippHolder.RegisterListener(this);
            
            // One element host is created per form and reused by every old-workflow refresh.
            elementHost = new IndexedElementHost();
        }


        /// <summary>
        /// Both accessors tolerate a null host: the getter falls back to false and the setter does
        /// nothing.
        /// </summary>
        public bool SupressSpecialKeys
        {
            get => elementHost?.SupressSpecialKeys ?? false;
            set
            {
                if (elementHost == null)
                {
                    return;
                }

                elementHost.SupressSpecialKeys = value;
            }
        }

      


        public void SelectionChanged()
        {
            var dataObjects = GetSelectedDataObjects();

            var newWorkflowAvailable = NewWorkflowHelper.IsIPPPerformanceImprovementsAvailable();
            var isNewWorkflowUsed = false;

            // The selection data store is consulted only when the feature check passes.
            if (newWorkflowAvailable)
            {
                isNewWorkflowUsed = DataStorage.Instance.IsSelectionSetForNewWorkflow(dataObjects);
            }

            // The new view is used only when both checks hold. If the feature is available but
            // this selection is not marked for it, the old workflow is used.
            if (newWorkflowAvailable && isNewWorkflowUsed)
            {
                SetupViewNewWorkflow(dataObjects);
            }
            else
            {
                SetupViewOldWorkflow(dataObjects);
            }
        }

        private void SetupViewNewWorkflow(IList<IDataObject> dataObjects)
        {
            // The panel gets an array copy of the list plus the document kind; the remaining
            // arguments are fixed at false and null.
            panelForm.SetViewNewWorkflow(
                dataObjects.ToArray(),
                documentKind, false, null, null, false);
        }

        private void SetupViewOldWorkflow(IList<IDataObject> dataObjects)
        {
            var viewModel = GetViewModel(dataObjects);
            // The same element host is prepared again with the chosen view model on every
            // selection change before the panel shows it.
            viewRepresentationService.PrepareElementHost(elementHost, viewModel);
            panelForm.SetView(elementHost);
        }


        /// <summary>
        /// Returns an empty list when the holder reports no primitive list. Each primitive, even a
        /// lone one, is marked MultipleSelected.
        /// </summary>
        private IList<IDataObject> GetSelectedDataObjects()
        {
            var result = new List<IDataObject>();

            var primitivesList = ippHolder.GetSelectedPrimitives();
            if (primitivesList != null)
            {
                foreach (var primitive in primitivesList.GetEnumerable<object>())
                {
                    var dataObject = dataObjectFactory.CreateDataObjectFromExternalObject(primitive);
                    dataObject.DisplayMode = PropertiesPanelDisplayMode.MultipleSelected;
                    result.Add(dataObject);
                }
            }
            return result;
        }

        /// <summary>
        /// An empty selection returns a shared model built once around a single EmptyDataObject and
        /// never rebound. Any non-empty selection uses a second shared model created from the first
        /// such selection and rebound on each call.
        /// </summary>
        private IViewModel GetViewModel(IList<IDataObject> dataObjects)
        {
            if (dataObjects.Count == 0)
            {
                var emptyObject = new EmptyDataObject[] {new EmptyDataObject()};
                if (viewModelEmptyInstance == null)
                {
                    var viewModel = viewModelService.GetViewModelForDataObjects(emptyObject);
                    viewModel.DataObjects = emptyObject;
                    viewModelEmptyInstance = viewModel;
                }

                return viewModelEmptyInstance;
            }

            // Because the model is built only once, the completion handler is attached once and
            // the title flag is set once.
            if (viewModelInstance == null)
            {
                viewModelInstance = viewModelService.GetViewModelForDataObjects(dataObjects);
                viewModelInstance.EndUpdateCompleted += ViewModelUpdateCompleted;
                viewModelInstance.ShowTitle = false;
            }

            // Rebinding here lets a later selection of, say, three primitives replace an earlier
            // one of two without building a new model.
            viewModelInstance.DataObjects = dataObjects;

            return viewModelInstance;
        }

        /// <summary>
        /// Reports changes to the holder only after the non-empty model finishes an update and
        /// still has data objects bound. The empty-selection model is never subscribed.
        /// </summary>
        private void ViewModelUpdateCompleted(object sender, System.EventArgs e)
        {
            if ((viewModelInstance?.DataObjects != null) && (ippHolder != null))
            {
                ippHolder.ChangedPrimitives();
            }
        }

        public override void ParentWindowDestroyed()
        {
            // External objects are cleaned up before unregistering, then the base teardown runs
            // last.
            viewModelInstance?.ImmediateCleanupExternalObjects();
            ippHolder?.UnregisterListener(this);
            base.ParentWindowDestroyed();
        }
    }
}
