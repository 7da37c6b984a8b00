/*
 * Base for objects that carry a Layer2Id. The copy constructor takes over the source's Id, and
 * GetUniqueId returns that Id's string form.
 */
namespace Melnotro.Sch.Layer2Base.Design
{
    public abstract class IdentifiableObject
    {
        public Layer2Id Id { get; protected set; }

        protected IdentifiableObject(Layer2Id id)
        {
            this.Id = id;
        }

        protected IdentifiableObject(IdentifiableObject identifiableObject)
        {
            this.Id = identifiableObject.Id;
        }

        public string GetUniqueId()
        {
            return Id.ToString();
        }
    }
}
