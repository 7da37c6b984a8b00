/*
 * Adapts the harness auto-connector to layout drawings: it supplies layout-specific surface
 * objects and runs point collection through the layout connections-array manager given to its
 * constructor.
 */
using System.Collections.Generic;

using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Editor;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Har.Base.DesignUtils;

using Melnotro.Har.LayoutDrawing.Design;
using Melnotro.Har.LayoutDrawing.DesignUtils.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.DesignUtils;

namespace Melnotro.Har.LayoutDrawing.DesignUtils
{
    public class HarnessLayoutDrawingAutoConnector : HarnessDocumentAutoConnector
    {
        #region Properties

        /// <summary>
        /// The base manager is narrowed with as, so this is null when the base holds a manager of
        /// another type.
        /// </summary>
        private IHarnessLayoutDrawingConnectionsArrayManager ConnectionsArrayManager => base.ConnectionsArrayManager as IHarnessLayoutDrawingConnectionsArrayManager;

        #endregion

        #region Constructors

        public HarnessLayoutDrawingAutoConnector(HarnessLayoutDrawing layoutDrawing,
            IHarnessLayoutDrawingConnectionsArrayManager connectionsArrayManager) :
            base(layoutDrawing, connectionsArrayManager)
        { }

        #endregion

        #region Base Methods

        /// <summary>
        /// Overrides the base hook so the surface for the given document size is a
        /// HarnessLayoutDrawingSurfaceObjects.
        /// </summary>
        protected override SurfaceObjects CreateSurfaceObjects(int documentSizeX, int documentSizeY) =>
            new HarnessLayoutDrawingSurfaceObjects(documentSizeX, documentSizeY);

        /// <summary>
        /// Opens a change process on the manager and closes it straight away without reading
        /// placeableObjects. With the empty manager from the factory, both calls have no effect.
        /// </summary>
        public override void CollectPointsFromObjects(IEnumerable<PlaceableObject> placeableObjects)
        {
            ConnectionsArrayManager.InitChangingProcess();

            ConnectionsArrayManager.FinishChangingProcess();
        }

        public override void RemovePointsFromObjects(CommandsExecutor commandsExecutor, System.Func<Layer2Id, bool> isChangeValid)
        {
        }

        public override void CreateConnectionsBetweenObjects(CommandsExecutor commandsExecutor, System.Func<Layer2Id, bool> isChangeValid)
        {
        }

        #endregion
    }
}
