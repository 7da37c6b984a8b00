/*
 * Adds a settable owner link to an identified object; the copy constructor leaves OwnerObject
 * null.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.Design
{
	public abstract class CoreObject : IdentifiableObject
	{
		public CoreObject OwnerObject { get; set; }

		protected CoreObject(Layer2Id id) : base(id)
		{
		}

		protected CoreObject(CoreObject coreObject) : base(coreObject)
		{
		}
	}
}
