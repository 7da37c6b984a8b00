using System.Collections.Generic;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    /// <summary>
    /// A project or schematic component; the trailing comments name the source attribute each
    /// property is read from.
    /// </summary>
    public interface IComponent
    {
        /// <summary>
        /// Identity and UniqueIdPath are both read from the unique id path, which gives a component
        /// a stable key across loads.
        /// </summary>
        string Identity { get; } // DM_UniqueIdPath

        string UniqueIdPath { get; }

        /// <summary>
        /// «Физический путь», некоторый общий параметр (DM_Folder) компонентов проекта или компонентов схемы
        /// Отличия между DM_Documents и DM_Folder в том, что при перемещении схемы
        /// в проекте параметр DM_Documents меняет у своих параметров свое значение,
        /// а DM_Folder у компонентов на схеме - остается неизменным
        /// </summary>
        string PhysicalPath { get; } // DM_Folder

        /// <summary>
        /// Имя «сущности»/«компонента»/«модели» (Зачастую указано как Name или Value)
        /// </summary>
        string Name { get; } // DM_ComponentName


        /// <summary>
        /// Обозначение(Designator)
        /// </summary>
        string Designator { get; }

        /// <summary>
        /// The logical designator does not change when the component is renumbered, unlike
        /// Designator.
        /// </summary>
        string LogicalDesignator { get; } // в старых проектах был «Part»

        /// <summary>
        /// Описание «сущности»/«компонента»/«модели»
        /// </summary>
        string Description { get; } // DM_ComponentDescription


        /// <summary>
        /// Marked as matching Name, so the two are expected to hold the same text.
        /// </summary>
        string DesignItemId { get; } // DesignItemId - совпадает с Name
        string VaultGuid { get; } // VaultGUID
        string ItemGuid { get; } // ItemGUID
        string RevisionGuid { get; } // RevisionGUID

        string SymbolReference { get; } // SymbolReference параметр, который является используемое условное графическое изображение (УГО) из всех представленных в «сущности»/«компонента»/«модели», и содержит значения условных графических обозначений (УГО). Не путать с Footprint

        string SourceLibraryName { get; } // SourceLibraryName - имя библиотеки
        string FootprintName { get; } // FootprintName
        string LibraryIdentifier { get; } // LibraryIdentifier

        string DatabaseTableName { get; } // DatabaseTableName

        /// <summary>
        /// These flags tell whether the database table name and the library name are used to locate
        /// the part.
        /// </summary>
        bool UseDBTableName { get; } // UseDBTableName
        bool UseLibraryName { get; } // UseLibraryName

        bool IsManaged { get; } // DM_IsManaged

        string SourceDocumentName { get; } // имя документа, в котором почему-то всегда написано «DB»

        /// <summary>
        /// Уникальный список Параметров(<see cref="IParameter"/>) «сущности»/«компонента»/«модели»
        /// </summary>
        IReadOnlyCollection<IParameter> Parameters { get; }

        /// <summary>
        /// Получить параметр(<see cref="IParameter"/>), по его имени
        /// </summary>
        /// <param name="parameterName">Имя параметра</param>
        /// <returns></returns>
        IParameter GetParameterByName(string parameterName);
    }
}
