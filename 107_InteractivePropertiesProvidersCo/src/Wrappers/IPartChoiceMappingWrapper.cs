/*
 * Declares a part-choice mapping wrapper that names a manufacturer column and a part number
 * column.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers
{
    public interface IPartChoiceMappingWrapper : IWrapperGroupEdit<IPartChoiceMappingWrapper>
    {
        string ManufacturerColumn { get; set; }
        string PartNumberColumn { get; set; }

        /// <summary>
        /// Each column name above has a matching TableColumnInfo property.
        /// </summary>
        TableColumnInfo ManufacturerColumnInfo { get; set; }
        TableColumnInfo PartNumberColumnInfo { get; set; }
    }
}
