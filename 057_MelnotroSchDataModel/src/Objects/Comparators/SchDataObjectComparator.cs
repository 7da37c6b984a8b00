/*
 * Orders data objects for saving. If either object's binary code exceeds the shared marker id,
 * they sort by binary code; otherwise they sort by owner index for save. Both keys compare by
 * subtraction, so a negative result puts x first.
 */
using RT_SchDataModel;
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Comparators;

public class SchDataObjectComparator : IComparer<ISchDataObject>
{
    public int Compare(ISchDataObject x, ISchDataObject y)
    {
        var xOrder = SchDataUtils.GetBinaryCodeForObject(x);
        var yOrder = SchDataUtils.GetBinaryCodeForObject(y);

        if (xOrder > (int)TObjectId.objId_SCHSHARED_MARKER ||
            yOrder > (int)TObjectId.objId_SCHSHARED_MARKER)
            return xOrder - yOrder;

        return x.GetOwnerIndexForSave() - y.GetOwnerIndexForSave();
    }
}
