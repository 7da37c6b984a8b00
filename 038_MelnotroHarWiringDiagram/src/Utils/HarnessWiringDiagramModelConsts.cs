/*
 * Extends the general harness list of ignored object types with four harness types, which
 * HarnessWiringDiagramBuilder then reports as unsupported.
 */
using System.Collections.Generic;
using Melnotro.Har.Base.Utils;
using Rt_Schematic;

namespace Melnotro.Har.WiringDiagram.Utils
{
    public static class HarnessWiringDiagramModelConsts
    {
        #region Public Fields

        public static readonly HashSet<TObjectId> IgnoredObjectsTypes = new HashSet<TObjectId>(HarnessDocumentModelConsts.IgnoredObjectsTypes)
        {
            TObjectId.HarnessFeature, 
            TObjectId.HarnessPort, 
            TObjectId.HarnessManufacturerTop, 
            TObjectId.HarnessManufacturerBottom
        };

        #endregion Public Fields
    }
}
