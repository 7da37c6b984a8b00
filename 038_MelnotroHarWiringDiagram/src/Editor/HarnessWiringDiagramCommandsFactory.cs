/*
 * Supplies the wiring-diagram editor with its single command factory, whose only delete-command
 * creator handles PlaceableObject.
 */
using System;
using System.Collections.Generic;
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Editor;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.WiringDiagram.Editor
{
    public class HarnessWiringDiagramCommandsFactory: HarnessDocumentCommandsFactory
    {
        #region Private Fields

        private readonly IReadOnlyDictionary<Type, Func<Layer2Id, DeleteObjectCommand>> deleteObjectCommandsCreators;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Single shared instance; the private constructor stops other instances of this type from
        /// being made.
        /// </summary>
        public static HarnessWiringDiagramCommandsFactory Instance { get; } = new HarnessWiringDiagramCommandsFactory();

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Returns the same read-only map on every call, built once in the constructor.
        /// </summary>
        protected override IReadOnlyDictionary<Type, Func<Layer2Id, DeleteObjectCommand>> GetDeleteObjectCommandsCreators()
        {
            return deleteObjectCommandsCreators;
        }

        #endregion Protected Methods

        #region Private Constructors

        private HarnessWiringDiagramCommandsFactory()
        {
            // One entry maps PlaceableObject to a DeleteObjectCommand built from the object's
            // Layer2Id; no other type has a creator here.
            deleteObjectCommandsCreators = new Dictionary<Type, Func<Layer2Id, DeleteObjectCommand>>
            {
                {
                    typeof(PlaceableObject), placeableObjectId => new DeleteObjectCommand(placeableObjectId)
                }
            };
        }

        #endregion Private Constructors
    }
}
