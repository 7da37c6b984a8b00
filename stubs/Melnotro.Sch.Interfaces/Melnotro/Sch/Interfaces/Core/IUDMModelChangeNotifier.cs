// Stand-in for the host's Melnotro.Sch.Interfaces.Core.IUDMModelChangeNotifier.
using System;
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Interfaces.Verification;

namespace Melnotro.Sch.Interfaces.Core
{
    public interface IUDMModelChangeNotifier
    {
        void Notify(string projectPath, int version, List<IDMObject> added, List<IDMObject> updated, List<IntPtr> removed);
        void Notify(string projectPath, int version, IDocument flattenedDocument, IViolationManager violationManager);
    }
}
