/*
 * Base data object that reports the PCB domain from GetDomain, unless a subclass overrides it.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace InteractiveProperties.Providers.ActiveBOM.DataModel
{
	public class BaseActiveBomDataObject : BaseDataObject
	{
		public override DataObjectDomain GetDomain() => DataObjectDomain.PCB;
	}
}
