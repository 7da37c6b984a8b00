/*
 * Holds the object types that the layout builder ignores: a copy of the base harness ignore set
 * with eHarnessWiringDiagram added.
 */
using System.Collections.Generic;

using Rt_Schematic;

namespace Melnotro.Har.LayoutDrawing.Utils
{
    public class HarnessLayoutDrawingModelConsts
    {
        /// <summary>
        /// The set is a separate copy, so adding to it leaves the base set unchanged.
        /// </summary>
        public static readonly HashSet<TObjectId> IgnoredObjectsTypes = new HashSet<TObjectId>(Base.Utils.HarnessDocumentModelConsts.IgnoredObjectsTypes)
        {
            TObjectId.eHarnessWiringDiagram
        };
    }
}
