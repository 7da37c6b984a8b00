/*
 * Keeps an in-memory set of pending edits over the data provider's model, keyed by placeable
 * object id, and answers lookups from those edits before falling back to the provider. Complex
 * objects register their sub-object ids, so a sub-object resolves through its pending owner.
 * GetObject copies the owning placeable object into the edit set so the caller can change it,
 * whereas GetObjectR reads without copying. StoreChanges writes everything back and starts a fresh
 * set.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Design.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Har.Base.Editor
{
    public class ModelEditHandler
    {
        private IDataProvider DataProvider { get; }

        /// <summary>
        /// One entry per edited placeable object; the original is fetched from the provider when
        /// the entry is first made and is kept through later updates.
        /// </summary>
        private Dictionary<Layer2Id, ChangeData<PlaceableObject>> Changes { get; } =
                new Dictionary<Layer2Id, ChangeData<PlaceableObject>>();

        private Dictionary<Layer2Id, Layer2Id> SubObjectIdToComplexObjectId { get; } =
                new Dictionary<Layer2Id, Layer2Id>();

        public ModelEditHandler(IDataProvider dataProvider)
        {
            this.DataProvider = dataProvider;
        }

        public void AddOrUpdateObject(PlaceableObject placeableObject)
        {
            Layer2Id objectId = placeableObject.Id;
            // A repeat edit only replaces the new version, so the first original stays the
            // baseline; a first edit fetches the provider's object, which is null for a new object
            // and makes the change count as added.
            if (this.Changes.TryGetValue(objectId, out ChangeData<PlaceableObject> change))
            {
                change.SetNewObject(placeableObject);
            }
            else
            {
                this.Changes.Add(objectId,
                        new ChangeData<PlaceableObject>(this.DataProvider.GetPlaceableObject(objectId), placeableObject));
            }

            if (placeableObject is IComplexObject<CoreCanvasObject> complexObject)
            {
                foreach (CoreCanvasObject subObject in complexObject.GetSubObjects())
                {
                    this.SubObjectIdToComplexObjectId[subObject.Id] = objectId;
                }
            }
        }

        public void DeleteObject(Layer2Id placeableObjectId)
        {
            if (this.Changes.TryGetValue(placeableObjectId, out ChangeData<PlaceableObject> change))
            {
                // An object added only in this session vanishes entirely, because the provider
                // never held it; an existing one keeps its original with a null new object.
                if (change.IsAdded)
                {
                    this.Changes.Remove(placeableObjectId);
                }
                else
                {
                    change.SetNewObject(null);
                }
            }
            else
            {
                // Not yet edited: read without copying, and record a deletion only when the lookup
                // yields a placeable object.
                if (this.GetObjectR(placeableObjectId) is PlaceableObject placeableObject)
                {
                    this.Changes.Add(placeableObjectId, new ChangeData<PlaceableObject>(placeableObject, null));
                }
            }
        }

        public CoreCanvasObject GetObject(Layer2Id coreCanvasObjectId)
        {
            return this.GetObjectInternal(coreCanvasObjectId, true);
        }

        public CoreCanvasObject GetObjectR(Layer2Id coreCanvasObjectId)
        {
            return this.GetObjectInternal(coreCanvasObjectId, false);
        }

        /// <summary>
        /// Resolution order: the id's own pending edit (null if deleted), then a pending complex
        /// owner, then the provider.
        /// </summary>
        private CoreCanvasObject GetObjectInternal(Layer2Id coreCanvasObjectId, bool createObjectCopy)
        {
            if (this.Changes.TryGetValue(coreCanvasObjectId, out ChangeData<PlaceableObject> change))
            {
                return change.NewObject;
            }

            if (this.SubObjectIdToComplexObjectId.TryGetValue(coreCanvasObjectId, out Layer2Id complexObjectId))
            {
                return (this.GetObject(complexObjectId) as IComplexObject<CoreCanvasObject>)?.GetSubObject(coreCanvasObjectId);
            }

            CoreCanvasObject coreCanvasObject = this.DataProvider.GetCoreCanvasObject(coreCanvasObjectId);
            if (coreCanvasObject == null)
            {
                return null;
            }

            // For a nested object, walk OwnerObject upward to the first placeable ancestor.
            if (!(coreCanvasObject is PlaceableObject placeableObject))
            {
                CoreObject placeableObjectParent = coreCanvasObject;
                do
                {
                    placeableObjectParent = placeableObjectParent.OwnerObject;
                    placeableObject = placeableObjectParent as PlaceableObject;
                } while (placeableObject == null);
            }

            if (this.Changes.TryGetValue(placeableObject.Id, out change))
            {
                return (change.NewObject as IComplexObject<CoreCanvasObject>)?.GetSubObject(coreCanvasObjectId);
            }

            if (!createObjectCopy)
            {
                return coreCanvasObject;
            }

            // The owner is copied and registered as an update, so later changes to the returned
            // object land in the pending copy; the result is that copy or its matching sub-object.
            placeableObject = this.DataProvider.CreateObjectCopy(placeableObject);
            this.AddOrUpdateObject(placeableObject);

            return placeableObject.Id == coreCanvasObjectId
                    ? placeableObject
                    : (placeableObject as IComplexObject<CoreCanvasObject>)?.GetSubObject(coreCanvasObjectId);
        }

        public void StoreChanges()
        {
            // All originals are removed before any new version is added, so an update is written
            // as removing the id and then adding the new object.
            foreach (ChangeData<PlaceableObject> change in this.GetChanges(change => !change.IsAdded))
            {
                this.DataProvider.RemoveObject(change.Id);
            }

            foreach (ChangeData<PlaceableObject> change in this.GetChanges(change => !change.IsDeleted))
            {
                this.DataProvider.AddObject(change.NewObject);
            }

            this.Changes.Clear();
            this.SubObjectIdToComplexObjectId.Clear();
        }

        private IEnumerable<ChangeData<PlaceableObject>> GetChanges(Func<ChangeData<PlaceableObject>, bool> isChangeValid)
        {
            return this.Changes.Values.Where(isChangeValid);
        }

        public IEnumerable<ChangeData<T>> GetChanges<T>(Func<ChangeData<PlaceableObject>, bool> isChangeValid) where T : PlaceableObject
        {
            // Filters by the type of whichever side is present, then builds new typed ChangeData
            // instances, so SetNewObject on them leaves the stored changes untouched; the query
            // reruns on each enumeration.
            return this.Changes.Values
                .Where(change => change.Is<T>() && isChangeValid(change))
                .Select(change => new ChangeData<T>(change.OrgObject as T, change.NewObject as T));
        }
    }
}
