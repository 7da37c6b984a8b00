/*
 * Declares getting document info lists, one for all documents and one for existing ones.
 */
using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.Core.ProjectUtils
{
    public interface IProjectInfoProvider
    {
        List<DocumentInfo> GetDocumentInfoList();
        List<DocumentInfo> GetExistingDocumentInfoList();
    }
}
