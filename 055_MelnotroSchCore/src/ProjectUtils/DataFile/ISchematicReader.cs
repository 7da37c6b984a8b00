/*
 * Declares loading a project's schematics. Optional callbacks handle completion, receiving the
 * built schematics, and cancellation, and an optional supplier provides the cancellation token.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Melnotro.Sch.Core.ProjectUtils.DataFile
{
    public interface ISchematicReader
    {
        void LoadSchematics(IProjectInfoProvider projectInfoProvider, ProjectData projectData,
            Action<IEnumerable<SchematicBuilder>> actionOnComplete = null, Action actionOnCancel = null,
            Func<CancellationToken> cancellationToken = null);
    }
}
