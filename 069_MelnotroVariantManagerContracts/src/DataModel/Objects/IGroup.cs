using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Enums;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    /// <summary>
    /// В качестве Group могут выступать следующие сущности:
    ///  1) Контейнеры компонентов (Имя параметра: ChannelClass, Полное имя: DM_ChannelClass(To Be Replaced By Project), Параметр используется в интерфейсе «Device Channel Groups»),
    ///  2) Классы компонентов схемы (Имя параметра: ComponentClass, Полное имя: DM_ComponentClass(To Be Replaced By Project/Roll-up)),
    ///  3) Классы компонентов схемы, размещённых в контейнерах (Имя параметра: SheetSymbolClass, Полное имя: DM_SheetSymbolClass(To Be Replaced By Project/Roll-up))
    /// </summary>
    public interface IGroup
    {
        /// <summary>
        /// Identity is the key used to refer to the group; Name is what users rename.
        /// </summary>
        string Identity { get; } // currentRow.ContextMenuTag
        string Name { get; }
        string Description { get; } // Комментарии (Comments)
        GroupKind Kind { get; } // Type
        /// <summary>
        /// Options and Components are read-only; they change only through the Add and Remove
        /// methods below.
        /// </summary>
        IReadOnlyCollection<IOption> Options { get; }
        IReadOnlyCollection<IGroupComponent> Components { get; } // Members
        /// <summary>
        /// Set when the group's data is not found in the database; such groups are highlighted
        /// rather than dropped.
        /// </summary>
        bool IsMissing { get; }
        void AddComponent(IGroupComponent component);
        void RemoveComponent(IGroupComponent component);
        void AddOption(IOption option);
        /// <summary>
        /// Returns a bool, unlike RemoveComponent, so the caller can tell whether the option was
        /// actually removed.
        /// </summary>
        bool RemoveOption(IOption option);
    }
}
