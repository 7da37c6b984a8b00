/*
 * Marks which sources affected a change, as bit flags that can be combined.
 */
using Melnotro.Sch.Core.DesignUtils.ConnectionsArrays;
using System;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;
using Melnotro.Sch.DataModel.Interfaces;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// Members are distinct bits, so eModelEditHandler | eScrapCompiler gives 3, and eNone, which
    /// is 0, means no source.
    /// </summary>
    [Flags]
    public enum AffectionSource
    {
        eNone = 0,
        eModelEditHandler = 1,
        eScrapCompiler = 2
    }
}
