using System.Collections.Generic;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    /// <summary>
    /// A member of a variant group, together with the variant part chosen for it under each of the
    /// group's options.
    /// </summary>
    public interface IGroupComponent
    {
        /// <summary>
        /// The unique id path serves as key, since designators can change and repeat across
        /// channels.
        /// </summary>
        string Identity { get; } // DM_UniqueIdPath

        /// <summary>
        ///  В Melnotro Designer это называется «Меняющееся реальное имя» («Designator»)
        /// </summary>
        string Name { get; }

        /// <summary>
        /// «Меняющееся реальное имя»(Designator) Компонента
        /// </summary>
        string Designator { get; } // logicalDesignator

        /// <summary>
        /// «Неизменяемое Логическое имя» (Logical Designator) Компонента.
        /// В старых проектах был «Part».
        /// В новых проектах, где каждый компонент встречается только по 1 разу это будет Designator без буквенных частей.
        /// Но для условий хранения данных в общей базе полноценного Melnotro проекта, названия компонентов могут повторяться в пределах,
        /// даже в этом случае, необходимо использовать уникальный LogicalDesignator.
        /// Поэтому этот атрибут необходим и в Альтиум проектах.
        /// Предположительно это «никальный» логическое обозначение
        /// </summary>
        string LogicalDesignator { get; } // NodeName

        /// <summary>
        /// «Физический путь», некоторый общий параметр (DM_Folder) компонентов проекта или компонентов схемы
        /// Отличия между DM_Documents и DM_Folder в том, что при перемещении схемы
        /// в проекте параметр DM_Documents меняет у своих параметров свое значение,
        /// а DM_Folder у компонентов на схеме - остается неизменным
        /// </summary>
        string PhysicalPath { get; }

        /// <summary>
        /// Компонент
        /// </summary>
        IComponent Component { get; }

        /// <summary>
        /// Признак того, что данных группы отсутствуют в БД и будут подсвечены на UI
        /// </summary>
        bool IsMissing { get; }

        /// <summary>
        /// The source library name is kept so that alternate parts can be resolved from the same
        /// library.
        /// </summary>
        string SourceLibraryName { get; } // SourceLibraryName - атрибут имя библиотеки

        /// <summary>
        /// Maps each option of the group to the part fitted under it; an option missing from the
        /// map has no part set for this component.
        /// </summary>
        IReadOnlyDictionary<IOption, IVariantPart> OptionToVariantPartMapping { get; }
    }
}
