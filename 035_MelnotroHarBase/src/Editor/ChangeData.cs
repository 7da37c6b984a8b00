/*
 * Records one pending edit as an original/new pair: a null original means the object was added, a
 * null new object means it was deleted, and both set means updated. Id and Is<T1> read whichever
 * side is present, so a deleted entry still reports the original's id and type.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.Editor
{
    public class ChangeData<T> where T : PlaceableObject
    {
        public T OrgObject { get; }

        public T NewObject { get; private set; }

        public ChangeData(T orgObject, T newObject)
        {
            OrgObject = orgObject;
            NewObject = newObject;
        }

        public Layer2Id Id => this.IsDeleted ? this.OrgObject.Id : this.NewObject.Id;

        public bool IsAdded => this.OrgObject == null;

        public bool IsUpdated => this.OrgObject != null && this.NewObject != null;

        public bool IsDeleted => this.NewObject == null;

        public bool Is<T1>() where T1 : PlaceableObject => this.IsDeleted ? this.OrgObject is T1 : this.NewObject is T1;

        public void SetNewObject(T newObject)
        {
            this.NewObject = newObject;
        }
    }
}
