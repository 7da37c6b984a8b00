/*
 * Declares a group-editable check with a fixed kind and description, a level that can be changed,
 * and ResetToDefault to restore its default state.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.LibraryMigrator.DataModel.Classes;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Violations;
using Melnotro.Designer.InteractiveProperties.Common;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers;

public interface IMigrationCheck : IWrapperGroupEdit<IMigrationCheck>
{
    ViolationKind Kind { get; }
    string Description { get; }    
    ViolationLevel Level { get; set; }

    void ResetToDefault();
}
