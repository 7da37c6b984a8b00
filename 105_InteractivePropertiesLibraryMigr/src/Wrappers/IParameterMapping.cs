/*
 * Declares a group-editable row that maps a server parameter to a source parameter name and type.
 * Source, IsRequired and IsImported are read-only, and SourceParameterWrapper exposes the source
 * side as a SourceParameterInfo.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.LibraryMigrator.DataModel.Classes;
using LibraryMigrator.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;

namespace InteractiveProperties.LibraryMigrator.DataModel.Wrappers;

public interface IParameterMapping : IWrapperGroupEdit<IParameterMapping>
{
    string ServerParameter { get; set; }
    string SourceParameter { get; set; }
    string Type { get; set; }
    DataSource Source { get; }
    
    bool IsRequired { get; }
    bool IsImported { get; }

    SourceParameterInfo SourceParameterWrapper { get; set; }
}
