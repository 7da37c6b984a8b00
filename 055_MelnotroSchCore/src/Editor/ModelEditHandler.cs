using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Editor
{
    /// <summary>
    /// Collects add, update and delete edits of schematic objects keyed by id, overlaying them on
    /// the data provider until StoreChanges writes them back. Edits work on copies, so the provider
    /// keeps the originals until then.
    /// </summary>
    public class ModelEditHandler : IDataChangeProvider
    {
        private readonly IDataProvider dataProvider;
        private readonly Func<Layer2Id, bool> registerAutoConnectObject;
        private readonly Dictionary<Layer2Id, ChangeModel<SchematicObject>> changes = new Dictionary<Layer2Id, ChangeModel<SchematicObject>>();

        /// <summary>
        /// Lets sub-object lookups resolve through the edited owner instead of the stored one.
        /// </summary>
        private readonly Dictionary<Layer2Id, Layer2Id> subObjectToOwner = new Dictionary<Layer2Id, Layer2Id>();

        public IIdGenerator IdGenerator { get; }

        public ModelEditHandler(IDataProvider dataProvider, IIdGenerator idGenerator, Func<Layer2Id, bool> registerAutoConnectObject = null)
        {
            this.dataProvider = dataProvider;
            this.IdGenerator = idGenerator;
            this.registerAutoConnectObject = registerAutoConnectObject;
        }

        public int GetConnectivityTolerance() => dataProvider.GetConnectivityTolerance();

        public bool RegisterAutoConnectObjectId(Layer2Id id) => registerAutoConnectObject?.Invoke(id) ?? false;

        /// <summary>
        /// A repeated edit keeps the first original and only replaces the new state.
        /// </summary>
        public void AddOrUpdateObject(SchematicObject schObject)
        {
            if (changes.TryGetValue(schObject.Id, out var change))
            {
                change.Set(schObject);
            }
            else
            {
                changes.Add(schObject.Id, new ChangeModel<SchematicObject>(dataProvider.GetObject(schObject.Id), schObject));
            }

            if (schObject is IComplexObject<CoreObject> complexObject)
            {
                foreach (var subObject in complexObject.GetObjects())
                {
                    subObjectToOwner[subObject.Id] = schObject.Id;
                }
            }
        }

        /// <summary>
        /// Deleting an object added in this session just drops the entry; ids unknown to both are
        /// ignored.
        /// </summary>
        public void DeleteObject(Layer2Id id)
        {
            if (changes.TryGetValue(id, out var change))
            {
                if (change.IsAdded)
                {
                    changes.Remove(id);
                }
                else
                {
                    change.SetDeleted();
                }
            }
            else if (dataProvider.GetObject(id) is SchematicObject orgObject)
            {
                changes.Add(id, ChangeModel<SchematicObject>.DeletedModel(orgObject));
            }
        }

        /// <summary>
        /// Drops the change of the object, so it reads as stored again.
        /// </summary>
        public void RestoreOriginal(Layer2Id id)
        {
            changes.Remove(id);
        }

        /// <summary>
        /// Returns an editable copy, registering the owning schematic object as updated on first
        /// access.
        /// </summary>
        public CoreObject GetObject(Layer2Id id) => GetObjectInternal(id, true);

        /// <summary>
        /// Read-only lookup that never registers a change.
        /// </summary>
        public CoreObject GetObjectR(Layer2Id id) => GetObjectInternal(id, false);

        public CoreObject GetObjectCurrent(Layer2Id id) => GetObjectR(id);

        public CoreObject GetObjectOriginal(Layer2Id id) => dataProvider.GetCoreObject(id);

        private CoreObject GetObjectInternal(Layer2Id id, bool createObjectCopy)
        {
            if (changes.TryGetValue(id, out var change))
            {
                // For a deleted object this is null.
                return change.NewObject;
            }

            if (subObjectToOwner.TryGetValue(id, out var ownerId) && changes.TryGetValue(ownerId, out change))
            {
                return (change.NewObject as IComplexObject<CoreObject>)?.GetObject(id);
            }

            var coreObject = dataProvider.GetCoreObject(id);
            if (coreObject == null)
            {
                return null;
            }

            // Sub-objects climb their owners up to the stored schematic object.
            var owner = coreObject;
            while (owner != null && !(owner is SchematicObject && dataProvider.GetObject(owner.Id) == owner))
            {
                owner = owner.OwnerObject;
            }

            if (!(owner is SchematicObject schObject))
            {
                return coreObject;
            }

            if (changes.TryGetValue(schObject.Id, out change))
            {
                return (change.NewObject as IComplexObject<CoreObject>)?.GetObject(id);
            }

            if (!createObjectCopy)
            {
                return coreObject;
            }

            var copy = SchematicUtils.MakeCopy(schObject);
            if (copy == null)
            {
                return null;
            }

            copy.SetOwner(schObject.OwnerObject);
            AddOrUpdateObject(copy);
            return copy.Id == id ? copy : (copy as IComplexObject<CoreObject>)?.GetObject(id);
        }

        /// <summary>
        /// A junction lives in its connection, so the edited copy of that connection takes the
        /// junction's location.
        /// </summary>
        public void UpdateObject(Junction junction)
        {
            if ((GetObject(junction.OwnerConnectorId) as Connection)?.GetJunction(junction.Id) is Junction current)
            {
                current.Location = junction.Location;
            }
        }

        /// <summary>
        /// A junction needs a connection to live in: as the auto connector does for a pin lying on
        /// a wire, the junction's pin joins a net that has a point at the junction's location.
        /// </summary>
        public void AddObject(Junction junction)
        {
            var net = dataProvider.GetObjectsByType<Net>().FirstOrDefault(n => n.GetJunction(junction.Location, GetConnectivityTolerance()) != null);
            if (net != null)
            {
                CommandsFactory.Instance.GetConnectCommand<PinBase, Connection>(junction.PinId, net.Id).Execute(this);
            }
        }

        public IEnumerable<ChangeModel<SchematicObject>> GetChanges() => changes.Values;

        public IEnumerable<ChangeModel<SchematicObject>> GetChanges(Func<ChangeModel<SchematicObject>, bool> predicate) =>
            changes.Values.Where(predicate);

        public IEnumerable<ChangeModel<T>> GetChanges<T>() where T : SchematicObject => GetChanges<T>(_ => true);

        public IEnumerable<ChangeModel<T>> GetChanges<T>(Func<ChangeModel<SchematicObject>, bool> predicate) where T : SchematicObject =>
            changes.Values.Where(change => change.Is<T>() && predicate(change))
                .Select(change => new ChangeModel<T>(change.OrgObject as T, change.NewObject as T))
                .ToList();

        public IEnumerable<ChangeModel<SchematicObject>> GetChangesNoConvert<T>() where T : SchematicObject =>
            changes.Values.Where(change => change.Is<T>());

        /// <summary>
        /// Removes first, then adds, so an updated object replaces the stored one under the same
        /// id. With clearChanges false the change list stays readable until ClearChanges or
        /// CancelChanges.
        /// </summary>
        public void StoreChanges(bool clearChanges)
        {
            foreach (var change in changes.Values.Where(change => !change.IsAdded))
            {
                dataProvider.RemoveObject(change.Id);
            }

            foreach (var change in changes.Values.Where(change => !change.IsDeleted))
            {
                dataProvider.AddObject(change.NewObject);
            }

            if (clearChanges)
            {
                CancelChanges();
            }
        }

        /// <summary>
        /// Drops every change; the provider is untouched, since edits were made on copies.
        /// </summary>
        public void CancelChanges()
        {
            changes.Clear();
            subObjectToOwner.Clear();
        }

        /// <summary>
        /// Drops every change and returns the ids that were changed.
        /// </summary>
        public IReadOnlyList<Layer2Id> ClearChanges()
        {
            var ids = changes.Keys.ToList();
            CancelChanges();
            return ids;
        }
    }
}
