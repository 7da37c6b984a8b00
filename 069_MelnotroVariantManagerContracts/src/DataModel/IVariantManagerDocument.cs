/*
 * A variant manager document: its name and file name, set from a project file name, plus read-only
 * views of its group types, groups, variants, components and project parameters.
 */
using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.Contracts.DataModel
{
    public interface IVariantManagerDocument
    {
        string DocumentName { get; }
        string DocumentFileName { get; }
        void Initialize(string projectFileName);
        void SetDocumentFileName(string projectFileName);

        IReadOnlyCollection<IGroupType> AvailableGroupTypes { get; }
        IReadOnlyCollection<IGroup> Groups { get; }
        IReadOnlyCollection<IVariant> Variants { get; }
        IReadOnlyCollection<IVariantComponent> Components { get; }
        IReadOnlyCollection<IParameter> ProjectParameters { get; }
    }
}
