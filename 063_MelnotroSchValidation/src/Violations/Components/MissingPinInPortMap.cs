/*
 * Placeholder violation that carries only its error kind: an empty description, a null document
 * path and no affected objects.
 */
using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;



namespace Melnotro.Sch.Validation.Violations.Components
{
	public class MissingPinInPortMap : BaseViolation
	{


		public MissingPinInPortMap(TErrorKind errorKind) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
		{

		}

		public override string Description()
		{
			return string.Empty;
		}

		public override string DocumentPath()
		{
			// The path is null rather than empty.
			return null;
		}


	    public override IEnumerable<ICoreObject> AffectedObjects
		{
			get
			{
				yield break;
			}
	    }
	}
}
