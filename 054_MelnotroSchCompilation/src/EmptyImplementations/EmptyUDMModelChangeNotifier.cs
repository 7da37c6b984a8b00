/*
 * Accepts both change notifications and ignores them: neither the added, updated and removed lists
 * nor the flattened document and violation manager are read.
 */
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Interfaces.Verification;
using RT_Workspace;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.EmptyImplementations
{
	public class EmptyUDMModelChangeNotifier : IUDMModelChangeNotifier
	{
		#region IUDMModelChangeNotifier Members

		public void Notify(string projectPath, int version, List<IDMObject> added, List<IDMObject> updated,
			List<IntPtr> removed)
		{
		}

		public void Notify(string projectPath, int version, IDocument flattenedDocument, IViolationManager violationManager)
		{
		}

		#endregion IUDMModelChangeNotifier Members
	}
}
