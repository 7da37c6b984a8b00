using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.Contracts.DataModel.Primitives.Loading
{
    /// <summary>
    /// Параметр Group Vary может принимать значение None или значение<br/>
    /// любой из существующих в соответствующий группе опций.<br/>
    /// Этот интерфейс реализует логику получения соответствующей опции
    /// с учетом того, что значение параметра Group Vary может отсутствовать для какой-либо из групп.<br/>
    /// В случае отсутствующего параметра Group Vary у варианта<br/>
    /// возвращается «Самая первая по списку»(базовая) опция соответствующей группы.
    /// </summary>
    public interface IGroupSelectedOptionMap
    {
        /// <summary>
        /// Falls back to the group's first, base option when the variant has no Group Vary value
        /// for the group.
        /// </summary>
        IOption GetOptionForGroupAndVariant(IGroup variantGroup, IVariant variant);
    }
}
