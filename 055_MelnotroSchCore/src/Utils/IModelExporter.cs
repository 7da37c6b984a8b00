/*
 * Declares a visitor that builds a model snapshot, which is read back as an ordered list of text
 * lines.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using System;
using System.Collections.Generic;
using Layer2Id = System.UInt64;

namespace Melnotro.Sch.Core.Utils
{
    public interface IModelExporter : ISchObjectVisitor
    {
        IReadOnlyList<string> GetModelSnapshot();
    }
}
