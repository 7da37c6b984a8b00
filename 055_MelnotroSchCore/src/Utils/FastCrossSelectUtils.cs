/*
 * Applies a cross-select list to every open schematic document. Each document's selection is
 * cleared and refilled with the components whose designator text the list marks selected under the
 * "Part" kind. Documents that don't resolve to an ISchDocument are skipped, and a missing
 * notification or list leaves every selection unchanged.
 */
using EDP.Common.Notifications;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Utils;
using RT_ClientServerInterface;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Utils
{
    /// <summary>
    /// Mirrors a selection made in another editor: in every open schematic document the
    /// selection becomes the components whose designators the cross-select list marks selected.
    /// </summary>
    public static class FastCrossSelectUtils
    {
        public static void ProcessFastCrossSelectNotification(IFastCrossSelectNotification fastCrossSelectNotification)
        {
            var crossSelectList = fastCrossSelectNotification?.GetCrossSelectList();
            if (crossSelectList == null)
            {
                return;
            }

            var client = DXP.GlobalVars.Client;
            foreach (var documentPath in IoCProvider.Resolve<IServerModule>().GetOpenSchDocumentsFilePaths())
            {
                if (!(client.GetDocumentByPath(documentPath) is ISCH_DocumentInterface schDocument) || schDocument.GetIData() is not ISchDocument document)
                {
                    continue;
                }

                var selectedObjects = document.GetState_SelectedObjects();
                selectedObjects.BeginUpdate();
                // Clearing first means a document with none of the listed components ends with
                // nothing selected.
                selectedObjects.Clear();
                // Only components are checked, so any other objects selected before are dropped by
                // the clear.
                foreach (var component in new SchIterator(document, TLookupDepth.eLookIn, TObjectId.eSchComponent).GetObjects<ISchComponent>())
                {
                    // A component without a designator passes a null name to ItemSelected.
                    if (crossSelectList.ItemSelected("Part", component.GetState_Designator()?.GetState_Text()))
                    {
                        selectedObjects.Add(component);
                    }
                }
                selectedObjects.EndUpdate();
            }
        }
    }
}
