/*
 * Converts schematic engine data objects into model objects and passes editor requests on to other
 * services. The static factories wrap engine parameters and labels in model objects. Each one
 * reuses the engine's unique id when it is non-empty, creates a new Layer2Id otherwise, and then
 * attaches the engine data to the new object. Most instance methods resolve IExternalDataAccess
 * from IoCProvider on each call and pass their arguments straight through, and the class keeps no
 * fields between calls. The two library change methods copy the SchComponent items out of the safe
 * list and report success for any outcome other than cancel.
 */
using System.Collections.Generic;
using Melnotro.Edp.Classes.Utils;
using RT_SafeInterfaceList;
using SCHInterfaces;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interactive.Utils;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.Interfaces.Editor;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Core.Model;

namespace Melnotro.Sch.Core.Utils
{
    public class DataModelUtils : IDataModelUtils, Rt_Schematic.ISch_DataModelUtils
    {
        /// <summary>
        /// Shared instance used by callers; the class has no instance fields, so one object can
        /// serve every call.
        /// </summary>
        public static DataModelUtils Instance { get; } = new DataModelUtils();

        /// <summary>
        /// Each null argument falls back to the engine's own value, while an empty string still
        /// counts as an override; e.g. CreateParameter(p, value: "10k") keeps p's name and
        /// description but uses 10k as the text.
        /// </summary>
        public static Parameter CreateParameter(ISchDataParameter schParameter, string name = null, string value = null, string description = null)
        {
            name = name ?? schParameter.GetName();
            value = value ?? schParameter.GetText();
            description = description ?? schParameter.GetDescription();
            // A null or empty engine id gets a freshly created Layer2Id, and a non-empty one is
            // reused, so two calls on the same engine parameter give parameters with equal ids.
            string uniqueId = schParameter.GetUniqueId();
            Parameter parameter =
                new Parameter(
                    string.IsNullOrEmpty(uniqueId) ? Layer2Id.Create() : new Layer2Id(uniqueId), 
                    name,
                    value,
                    description);
            // Links the model parameter back to the engine object it was built from, keeping both
            // sides connected.
            parameter.SetSchData(schParameter);
            return parameter;
        }

        /// <summary>
        /// Lazy iterator: the container is not read until the first MoveNext, and each enumeration
        /// wraps every engine parameter again into new Parameter objects.
        /// </summary>
        public static IEnumerable<Parameter> CollectParameters(ISchDataContainer container)
        {
            foreach (var schParameter in container.GetParameters())
            {
                yield return CreateParameter(schParameter);
            }
        }

        public static Label CreateLabel(ISchDataLabel dataLabel)
        {
            // Same id rule as CreateParameter: a null or empty engine id yields a new Layer2Id.
            string uniqueId = dataLabel.GetUniqueId();
            Label label = 
                new Label(
                    string.IsNullOrEmpty(uniqueId) ? Layer2Id.Create() : new Layer2Id(uniqueId));
            label.SetSchData(dataLabel);
            return label;
        }

        /// <summary>
        /// Perform required actions before interactively dragging an object (on suitable objects only)
        /// </summary>
        public void PreProcessDrag(ISchDocument document, IGraphicalObject graphObject)
        {
            // Documents that are not sheets, and sheets using other unit systems, are left
            // untouched; only metric sheets get their wires snapped before the drag starts.
            var sheet = document as ISheet;
            if (sheet != null && sheet.GetState_UnitSystem() == Rt_Schematic.TUnitSystem.eMetric)
            {
                new MetricWireSnapper(sheet, graphObject).Execute();
            }
        }

        /// <summary>
        /// Processes a notification which can be used to highlight objects as requried
        /// </summary>
        /// <param name="fastCrossSelectNotification">The fast notification to process</param>
        public void ProcessFastCrossSelectNotification(EDP.Common.Notifications.IFastCrossSelectNotification fastCrossSelectNotification)
        {
            FastCrossSelectUtils.ProcessFastCrossSelectNotification(fastCrossSelectNotification);
        }

        public void PushPartToSheet(ISchDocument document, ISchComponent component)
        {
            // The service is resolved on every call rather than cached, so whatever implementation
            // is registered at call time handles the request.
            Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().PushPartToSheet(document, component);
        }

        public void CreateDocumentFromSheetSymbolAndTryAddItToProject(ISchSheetSymbol sheetSymbol, ISchDocument document)
        {
            Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().CreateDocumentFromSheetSymbolAndTryAddItToProject(sheetSymbol, document);
        }

        public ISchSheetSymbol CreateSheetSymbolFromDocument(ISchDocument docToPlaceSheetSymbolOn, string docToCreateSheetSymbolFromFilePath, bool interactiveCreate, Rt_Schematic.TSheetSymbolType symbolType,
            bool reversePortConnections, string designItemId, string sourceLibraryName, string vaultGuid, string itemGuid, string revisionGuid)
        {
            return Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().CreateSheetSymbolFromDocument(docToPlaceSheetSymbolOn, docToCreateSheetSymbolFromFilePath, interactiveCreate, symbolType, reversePortConnections, designItemId, sourceLibraryName, vaultGuid, itemGuid, revisionGuid);
        }

        public bool PlaceSheetSymbolOnDocument(ISchSheetSymbol sheetSymbol, ISchDocument docToPlaceSheetSymbolOn, bool interactivePlace, int locationX, int locationY)
        {
            return Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().PlaceSheetSymbolOnDocument(sheetSymbol, docToPlaceSheetSymbolOn, interactivePlace, locationX, locationY);
        }
        public string GetSheetSizeDescription(Rt_Schematic.TSheetStyle sheetStyle, Rt_Schematic.TUnitSystem unit)
        {
            // Delegates to the SheetSizeDescription extension on the style and passes the unit
            // system through unchanged.
            return sheetStyle.SheetSizeDescription(unit);
        }

        public Rt_Schematic.IComponentSubPartsInfo GetComponentSubPartsInfo(Rt_Schematic.ISch_Component component)
        {
            // The engine component is cast with as, so a component that is not an ISchComponent
            // reaches the data access as null.
            return Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().GetComponentSubPartsInfo(component as ISchComponent);
        }

        public Rt_Schematic.IComponentSubPartsInfo GetComponentSubPartsInfo(RT_Workspace.IPart dmPart)
        {
            return Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().GetComponentSubPartsInfo(dmPart);
        }

        public void UpdateComponentSubPartsToGivenRevision(Rt_Schematic.IComponentSubPartsInfo componentSubPartsInfo, string vaultGuid, string itemGuid, string revisionGuid, string designItemId, string sourceLibraryName)
        {
            Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().UpdateComponentSubPartsToGivenRevision(componentSubPartsInfo, vaultGuid, itemGuid, revisionGuid, designItemId, sourceLibraryName);
        }

        public Rt_Schematic.IManagedSheetParentSymbolsInfo GetManagedSheetParentSymbolsInfo(Rt_Schematic.ISch_SheetSymbol sheetSymbol)
        {
            // Same as cast above: a sheet symbol that is not an ISchSheetSymbol is passed on as
            // null.
            return Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().GetManagedSheetParentSymbolsInfo(sheetSymbol as ISchSheetSymbol);
        }

        public Rt_Schematic.IManagedSheetParentSymbolsInfo GetManagedSheetParentSymbolsInfo(RT_Workspace.ISheetSymbol dmSheetSymbol)
        {
            return Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().GetManagedSheetParentSymbolsInfo(dmSheetSymbol);
        }

        public void UpdateManagedSheetParentSymbolsToGivenRevision(Rt_Schematic.IManagedSheetParentSymbolsInfo managedSheetParentSymbolsInfo, string vaultGuid, string itemGuid, string revisionGuid)
        {
            Base.Utils.IoCProvider.Resolve<IExternalDataAccess>().UpdateManagedSheetParentSymbolsToGivenRevision(managedSheetParentSymbolsInfo, vaultGuid, itemGuid, revisionGuid);
        }

        public bool ChangeComponentsLibraryToLibrary(ISafeInterfaceList schComponents, string libraryName, string tableName, bool allowSelectNew)
        {
            // Copies the SchComponent items into a new list before the change, and returns true
            // for every result except eSourceChangeAction_Cancel.
            return (Melnotro.Sch.DataModel.EngineObjects.Utils.ComponentLibraryUtils.ChangeComponentsToLibrary(
                new List<SchComponent>(schComponents.GetItems<SchComponent>()), libraryName, tableName, allowSelectNew) != Rt_Schematic.TSourceChangeAction.eSourceChangeAction_Cancel);
        }

        public bool ChangeComponentsLibraryToVault(ISafeInterfaceList schComponents, string vaultGuid, bool allowSelectNew)
        {
            // Same pattern as the library variant but targets a vault; only a cancel result gives
            // false.
            return (Melnotro.Sch.DataModel.EngineObjects.Utils.ComponentLibraryUtils.ChangeComponentsToVault(
                new List<SchComponent>(schComponents.GetItems<SchComponent>()), vaultGuid, allowSelectNew) != Rt_Schematic.TSourceChangeAction.eSourceChangeAction_Cancel);
        }
    }
}
