/*
 * Builds editor commands for callers. Add commands wrap the object directly, while delete commands
 * come from a per-type table of creator functions that a subclass supplies, looked up by the
 * object's type and then its base types.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Sch.Layer2Base.Design;
using RT_SchDataModel;
using System;
using System.Collections.Generic;

namespace Melnotro.Har.Base.Editor
{
    public abstract class HarnessDocumentCommandsFactory
    {
        protected abstract IReadOnlyDictionary<Type, Func<Layer2Id, DeleteObjectCommand>> GetDeleteObjectCommandsCreators();

        public AddObjectCommand GetAddObjectCommand(PlaceableObject obj)
        {
            return new AddObjectCommand(obj);
        }

        /// <summary>
        /// Returns null when no creator is registered for T or any of its base types; otherwise the
        /// found creator builds the command for objectId. The table is fetched from the subclass on
        /// every call.
        /// </summary>
        public DeleteObjectCommand GetDeleteObjectCommand<T>(Layer2Id objectId) where T : PlaceableObject
        {
            return this.GetCommandCreator(typeof(T), this.GetDeleteObjectCommandsCreators())?.Invoke(objectId);
        }

        /// <summary>
        /// On a miss, retries recursively with the base type, so an entry for a base class serves
        /// every derived class: a request for C deriving from B uses B's creator when C has none.
        /// It returns null once the chain reaches a type with no base type.
        /// </summary>
        private T GetCommandCreator<T>(Type objectType, IReadOnlyDictionary<Type, T> commandsCreators) where T : class
        {
            T commandCreator;
            if (!commandsCreators.TryGetValue(objectType, out commandCreator))
            {
                Type baseType = objectType.BaseType;
                if (baseType == null)
                {
                    return null;
                }

                commandCreator = this.GetCommandCreator(baseType, commandsCreators);
            }

            return commandCreator;
        }

        public ConnectObjectsCommand GetConnectObjectsCommand<T1, T2>(Layer2Id object1Id, Layer2Id object2Id)
                where T1 : CoreCanvasObject where T2 : CoreCanvasObject
        {
            return null;
        }

        public DisconnectObjectCommand GetDisconnectObjectCommand<T>(Layer2Id objectId) where T : CoreCanvasObject
        {
            return this.GetDisconnectObjectCommand(typeof(T), objectId);
        }

        public DisconnectObjectCommand GetDisconnectObjectCommand(Type objectType, Layer2Id objectId)
        {
            return null;
        }
    }
}
