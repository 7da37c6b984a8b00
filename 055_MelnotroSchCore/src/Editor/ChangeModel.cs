/*
 * Pairs an object's original state with its new state to describe one edit: a null original means
 * added, a null new object means deleted, and both present means updated. Set and SetDeleted
 * change only the new side, while Id, Is and GetObject prefer the new object and fall back to the
 * original.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Editor
{
    public class ChangeModel<T> where T : SchematicObject
    {
        public T OrgObject { get; }

        public T NewObject { get; private set; }

        public ChangeModel(T orgObject, T newObject)
        {
            OrgObject = orgObject;
            NewObject = newObject;
        }

        public bool IsAdded => OrgObject == null;

        public bool IsDeleted => NewObject == null;

        public bool IsUpdated => OrgObject != null && NewObject != null;

        public static ChangeModel<T1> AddedModel<T1>(T1 newObject) where T1 : SchematicObject
        {
            return new ChangeModel<T1>(null, newObject);
        }

        public static ChangeModel<T1> DeletedModel<T1>(T1 orgObject) where T1 : SchematicObject
        {
            return new ChangeModel<T1>(orgObject, null);
        }

        public Layer2Id Id => (NewObject as IdentifiableObject)?.Id ?? OrgObject.Id;

        public void Set(T obj)
        {
            NewObject = obj;
        }

        public void SetDeleted()
        {
            NewObject = null;
        }

        internal bool Is<T1>() where T1 : SchematicObject
        {
            // A deleted change has no new object, so the type test uses the original.
            return IsDeleted ? OrgObject is T1 : NewObject is T1;
        }

        public T GetObject()
        {
            return NewObject ?? OrgObject;
        }
    }
}
