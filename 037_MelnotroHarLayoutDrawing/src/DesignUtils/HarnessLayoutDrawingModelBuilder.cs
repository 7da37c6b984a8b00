/*
 * Connects a layout drawing to the base model builder together with a layout auto-connector, and
 * takes disconnect and delete commands from the layout commands factory singleton.
 */
using System;

using Melnotro.Sch.Layer2Base.DesignUtils;
using Melnotro.Sch.Layer2Base.Design;

using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Har.Base.DesignUtils;

using Melnotro.Har.LayoutDrawing.Design;
using Melnotro.Har.LayoutDrawing.DesignUtils.Factories;
using Melnotro.Har.LayoutDrawing.Editor;

namespace Melnotro.Har.LayoutDrawing.DesignUtils
{
    public class HarnessLayoutDrawingModelBuilder : HarnessDocumentModelBuilder
    {
        #region Constructors

        /// <summary>
        /// The factory chooses the manager from the type of the drawing's owner, so the
        /// auto-connector may receive the shared manager that does nothing.
        /// </summary>
        public HarnessLayoutDrawingModelBuilder(HarnessLayoutDrawing layoutDrawing) :
            base(layoutDrawing, new HarnessLayoutDrawingAutoConnector(layoutDrawing, HarnessLayoutDrawingConnectionsArrayManagerFactory.CreateManager(layoutDrawing)))
        { }

        #endregion

        #region Base Methods

        protected override DisconnectObjectCommand GetDisconnectObjectCommand(Type placeableObjectType, Layer2Id placeableObjectId) =>
            HarnessLayoutDrawingCommandsFactory.Instance.GetDisconnectObjectCommand(placeableObjectType, placeableObjectId);

        /// <summary>
        /// The factory looks up the delete command by T, and the base executor runs it.
        /// </summary>
        public override void DeleteObject<T>(Layer2Id dataObjectId)
        {
            base.ExecuteCommand(HarnessLayoutDrawingCommandsFactory.Instance.GetDeleteObjectCommand<T>(dataObjectId));
        }

        #endregion
    }
}
