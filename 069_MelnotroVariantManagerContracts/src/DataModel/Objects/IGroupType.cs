using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Enums;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    /// <summary>
    /// Типом группы является некоторый статичный тип, который отображается в таблице параметров вариантов
    /// </summary>
    public interface IGroupType
    {
        /// <summary>
        /// A fixed type per kind of group, used to gather the groups of that kind for the variant
        /// parameter table.
        /// </summary>
        GroupKind Kind { get; }
        string Name { get; }
        IReadOnlyCollection<IGroup> Groups { get; }
    }
}
