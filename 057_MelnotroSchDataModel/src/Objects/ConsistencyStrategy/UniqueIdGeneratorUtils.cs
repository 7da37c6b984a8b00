using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;
using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;

/// <summary>
/// Helpers for deciding which object in a sheet owns a schHandle mapping.
/// </summary>
public static class UniqueIdGeneratorUtils
{
    /// <summary>
    /// Determines if the sheet entry is the only one or the last one that has non-empty given schHandle
    /// in owner sheet symbol list (the sheet module list).
    /// The module list may contain other not module objects (if they have non-empty schHandles).
    /// </summary>
    public static bool IsOnlyOrLastObjectWithGivenSchHandle(IUniqueIdGenerator generator,
        string schHandle, ISchDataObject dataObject)
    {
        if (schHandle.Length != 0)
        {
            // A sheet is its own owner of its handle, so it is always treated as the only holder.
            if (dataObject is ISchDataSheet)
            {
                return true;
            }

            if (dataObject.GetOwnerContainer() is ISchDataSheet sheet && sheet.Count() != 0)
            {
                // Walks from the end so the first match found is the last object in the sheet
                // holding the handle.
                for (var i = sheet.Count() - 1; i >= 0; i--)
                {
                    var objInContainer = sheet.GetAt(i);
                    var objSchHandle = GetSchHandleForMapping(objInContainer, null);

                    if (objSchHandle.Length != 0)
                    {
                        // An object matches if its own handle equals the one given, or if its
                        // unique ID is already mapped under that handle.
                        if (schHandle.Equals(objSchHandle)
                            || generator.TryGetSchHandleByUniqueIdMapping(objInContainer.GetUniqueId(), out objSchHandle)
                            && schHandle.Equals(objSchHandle))
                        {
                            return dataObject == objInContainer;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// With no context, sheets yield an empty handle; a sheet handle pairs the context's sheet name
    /// with the sheet's unique ID.
    /// </summary>
    public static string GetSchHandleForMapping(ISchDataObject dataObject, IFixUniqueIdsContext context)
    {
        return dataObject switch
        {
            ISchDataSheet sheet when context != null => SchDataUtils.EncodeHandle(context.SheetName, sheet.GetUniqueId()),
            ISchDataComponent component when component.GetComponentKind() != TComponentKind.SchComponent => component.GetHandle(),
            ISchDataSheetSymbol sheetSymbol when sheetSymbol.GetObjectID() == TObjectId.objId_SchSheetSymbol => sheetSymbol.GetHandle(),
            _ => string.Empty,
        };
    }
}
