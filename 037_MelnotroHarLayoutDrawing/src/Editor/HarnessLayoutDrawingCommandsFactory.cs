/*
 * Singleton factory that gives the base harness command factory a map from object type to
 * delete-command creator for layout drawings.
 */
using System;
using System.Collections.Generic;

using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Editor;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.LayoutDrawing.Editor
{
    public class HarnessLayoutDrawingCommandsFactory : HarnessDocumentCommandsFactory
    {
        /// <summary>
        /// Created once during type initialization; the private constructor stops any other
        /// instance from being made.
        /// </summary>
        public static HarnessLayoutDrawingCommandsFactory Instance { get; } = new HarnessLayoutDrawingCommandsFactory();

        private readonly IReadOnlyDictionary<Type, Func<Layer2Id, DeleteObjectCommand>> deleteObjectCommandsCreators;

        #region Constructors

        private HarnessLayoutDrawingCommandsFactory()
        {
            // Only PlaceableObject is registered, and it maps any id to a plain
            // DeleteObjectCommand.
            deleteObjectCommandsCreators = new Dictionary<Type, Func<Layer2Id, DeleteObjectCommand>>
            {
                { typeof(PlaceableObject), (placeableObjectId) => new DeleteObjectCommand(placeableObjectId)}
            };
        }

        #endregion

        #region Base Methods Implementation

        /// <summary>
        /// Returns the same dictionary on every call; it is built once, in the constructor.
        /// </summary>
        protected override IReadOnlyDictionary<Type, Func<Layer2Id, DeleteObjectCommand>> GetDeleteObjectCommandsCreators() =>
            deleteObjectCommandsCreators;

        #endregion
    }
}
