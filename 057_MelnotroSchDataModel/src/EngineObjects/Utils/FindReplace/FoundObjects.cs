/*
 * A forward-only cursor over (graphical object, physical document name) pairs. Next advances, EoF
 * reports the end, and the two accessors read the current pair. The caller's list is kept by
 * reference, so later changes to it are visible through the cursor.
 */
using System.Collections.Generic;
using RT_SchDataModel;
using SCHInterfaces;
using ISch_GraphicalObject=Rt_Schematic.ISch_GraphicalObject;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.FindReplace
{
    public class FoundObjects : IFoundObjects
    {
        private readonly List<(IGraphicalObject, string)> foundObjects;
        private int currentRecord;

        public FoundObjects(List<(IGraphicalObject, string)> foundObjects)
        {
            this.foundObjects = foundObjects;
        }

        public void Next()
        {
            currentRecord++;
        }

        public bool EoF()
        {
            // Uses equality, so callers must test EoF before each Next; once the cursor passes
            // Count, this never returns true again.
            return currentRecord == foundObjects.Count;
        }

        public ISch_GraphicalObject GraphicalObject()
        {
            // Returns null when the stored object does not implement ISch_GraphicalObject.
            return foundObjects[currentRecord].Item1 as Rt_Schematic.ISch_GraphicalObject;
        }

        public string PhysicalDocumentName()
        {
            return foundObjects[currentRecord].Item2;
        }
    }
}
