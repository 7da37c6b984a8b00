/*
 * Wraps a harness layout drawing data object as a harness document, and copies its placeable
 * objects by visiting each one with a new layout copier.
 */
using System.Diagnostics;

using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.DesignUtils;

using Melnotro.Sch.Interfaces.Objects.Harness;

using Melnotro.Sch.Base.Utils;

using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils;

using Melnotro.Har.LayoutDrawing.DesignUtils;
using Melnotro.Har.LayoutDrawing.DesignUtils.Factories;

namespace Melnotro.Har.LayoutDrawing.Design
{
    /// <summary>
    /// The debugger shows the file name taken from FilePath and the Id without quotes.
    /// </summary>
    [DebuggerDisplay("HarnessLayoutDrawing {Melnotro.Sch.Base.Utils.PathHelper.GetFileName(FilePath)} ({Id, nq})")]
    public class HarnessLayoutDrawing : HarnessDocument
    {
        #region Properties
        
        /// <summary>
        /// The cast uses as, so this is null when the base data object is not an
        /// ISchDataHarnessLayoutDrawing.
        /// </summary>
        public ISchDataHarnessLayoutDrawing DataObject => base.DataObject as ISchDataHarnessLayoutDrawing;

        #endregion
        
        #region Constructors
        
        public HarnessLayoutDrawing(Layer2Id id, ISchDataHarnessLayoutDrawing dataObject, string filePath) :
            base(id, dataObject, filePath)
        { }

        /// <summary>
        /// Copy constructor; the base HarnessDocument constructor decides what the copy takes from
        /// the source.
        /// </summary>
        public HarnessLayoutDrawing(HarnessLayoutDrawing harnessLayoutDrawing) :
            base(harnessLayoutDrawing)
        { }

        #endregion

        /// <summary>
        /// The object calls back into the copier through Accept, and ObjectCopy is read once Accept
        /// returns; each call makes a new copier, so no result carries over between calls.
        /// </summary>
        public override PlaceableObject CreateObjectCopy(PlaceableObject placeableObject)
        {
            var layoutDrawingObjectsCopier = new HarnessLayoutDrawingObjectsCopier();

            placeableObject.Accept(layoutDrawingObjectsCopier);

            return layoutDrawingObjectsCopier.ObjectCopy;
        }
    }
}
