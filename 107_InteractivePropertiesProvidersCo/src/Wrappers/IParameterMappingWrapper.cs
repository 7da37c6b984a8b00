/*
 * Declares what a wrapper exposes for one parameter mapping: its source, the component parameter
 * and table column it links, the column details, and flags such as required, included and
 * revision.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using ComponentSync.Server.Mapping;

namespace InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers
{
    public interface IParameterMappingWrapper : IWrapperGroupEdit<IParameterMappingWrapper>
    {
        ParameterSource Source { get; }
        string ComponentParameter { get; set; }
        string TableColumn { get; set; }
        TableColumnInfo TableColumnInfo { get; set; }
        bool IsRequired { get; }
        string DataType { get; }
        /// <summary>
        /// Settable, unlike the IsRequired and IsIncluded flags, which expose getters only.
        /// </summary>
        bool IsRevisionParameter { get; set; }
        bool IsIncluded { get;  }
        bool CanEditIsRevisionParameter { get; }
    }
}
