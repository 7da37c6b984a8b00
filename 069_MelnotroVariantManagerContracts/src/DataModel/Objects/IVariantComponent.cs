using System.Collections.Generic;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    /// <summary>
    /// A component seen across all variants: for each variant, the part used and the group option
    /// chosen.
    /// </summary>
    public interface IVariantComponent
    {
        string Identity { get; }
        string UniqueIdPath { get; }
       
        /// <summary>
        /// «Физический путь», некоторый общий параметр (DM_Folder) компонентов проекта или компонентов схемы
        /// Отличия между DM_Documents и DM_Folder в том, что при перемещении схемы
        /// в проекте параметр DM_Documents меняет у своих параметров свое значение,
        /// а DM_Folder у компонентов на схеме - остается неизменным
        /// </summary>
        string PhysicalPath { get; }
        string LogicalDesignator { get; } // Part/NodeName
        string Name { get; } // ComponentName
        /// <summary>
        /// Designator is read from the logical designator here, unlike on IComponent.
        /// </summary>
        string Designator { get; } // LogicalDesignator
        IComponent Component { get; }
        
        /// <summary>
        /// Для каждого варианта имеется свой компонент
        /// </summary>
        IReadOnlyDictionary<IVariant, IVariantPart> VariantToPartMapping { get; }
        
        /// <summary>
        /// Установка для каждого варианта своей опции
        /// </summary>
        IReadOnlyDictionary<IVariant, IOption> VariantToOptionMapping { get; }
    }
}
