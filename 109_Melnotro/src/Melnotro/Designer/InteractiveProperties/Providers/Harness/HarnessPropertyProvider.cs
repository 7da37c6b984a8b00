/*
 * Property provider for harness documents that reuses the schematic provider and swaps in the
 * harness view provider. Notifications are filtered first: two codes refresh the selection view
 * and return, one of them also reporting whether the document is a wiring diagram, and all others
 * go to the base provider. Selection reading turns the selected objects of the three harness
 * document kinds into FilteredObject entries, mapping image parameters to their container,
 * optionally to logical primitives, dropping duplicates and flagging objects the inspector
 * selection filter rejects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.SCH.Contracts;
using RT_ClientServerInterface;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness
{
    public class HarnessPropertyProvider : SchPropertyProvider, IHarnessPropertyProvider
    {
        private readonly IHarnessViewProvider harnessViewProvider;

        public HarnessPropertyProvider(IHarnessDataObjectFactory dataObjectFactory, IHarnessViewProvider harnessViewProvider,
            ISchViewProvider schViewProvider, IViewRepresentationService viewRepresentationService)
            : base((ISchDataObjectFactory)dataObjectFactory, schViewProvider, viewRepresentationService)
        {
            this.harnessViewProvider = harnessViewProvider;
        }

        public override string Id => "HarnessDesign";

        public override string ServerName => "HarnessDesign";

        public override IViewProvider GetViewProvider() => harnessViewProvider;

        public override void ProcessNotification(ITypedNotification notification, IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
            if (notification == null)
            {
                return;
            }

            //Always switch to the Interactive Component mode when panels start (IPP panel is started by schematic panels).
            //Do NOT do it on selection change (it happens later after the SCH one takes the control back).
            var notificationCode = notification.GetNotificationCode();
            if (notificationCode == 210)
            {
                UpdateSelectionView(document);

                // for the case of Harness COMPONENT (not schematic/layout)
                harnessViewProvider.RaiseScopeChangedNotification(document?.GetKind() == "HarnessWiringDiagram");
                return;
            }

            // This code refreshes the selection view without raising a scope change.
            if (notificationCode == 54)
            {
                UpdateSelectionView(document);
                return;
            }

            base.ProcessNotification(notification, document, panelView);
        }

        public override IEnumerable<string> GetNativeDocumentKinds()
        {
            return new[] { "HarnessWiringDiagram", "HarnessLayoutDrawing", "HarnessLibrary" };
        }

        public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives)
        {
            var objects = new List<FilteredObject>();

            var iterator = (document as ISCH_DocumentInterface).GetIDataWrapped();
            var selectedObjects = iterator.GetState_SelectedObjects();

            var documentKind = document.GetKind();
            var inspectorSelectionFilter = GetInspectorSelectionFilter(documentKind);
            var selectionFilterEnabled = inspectorSelectionFilter?.GetState_Enabled() ?? false;

            // Image parameters are replaced by their container when they have one; then the
            // primitive is returned as is, or as its logical primitive when
            // selectOriginalPrimitives is false.
            object GetPrimitiveToAdd(object primitive)
            {
                if (primitive is ISch_ImageParameter imageParameter)
                {
                    primitive = imageParameter.GetState_SchBasicContainer() ?? primitive;
                }

                return selectOriginalPrimitives ? primitive : ((BasePropertyProvider)this).GetLogicalPrimitiveFromSelectedPrimitive(primitive);
            }

            // Null primitives are skipped, and a primitive already present by Equals is not added
            // twice; the check scans the whole list each time.
            void AddToResult(object primitive)
            {
                if (primitive == null)
                {
                    return;
                }

                if (objects.Any(it => it.Obj.Equals(primitive)))
                {
                    return;
                }

                // Filtered is true only when the filter exists, is enabled and does not allow the
                // object; with no filter or a disabled one, nothing is filtered.
                objects.Add(new FilteredObject(primitive, selectionFilterEnabled && !(inspectorSelectionFilter?.IsSelectionAllowed(primitive as IGraphicalObject) ?? false)));
            }

            // Any other document kind returns an empty list.
            if (documentKind == "HarnessWiringDiagram" || documentKind == "HarnessLayoutDrawing" || documentKind == "HarnessLibrary")
            {
                for (int i = 0; i < selectedObjects.Count(); i++)
                {
                    AddToResult(GetPrimitiveToAdd(selectedObjects.At(i)));
                }
            }

            return objects;
        }
    }
}
