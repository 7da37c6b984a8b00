using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Enums;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    /// <summary>
    /// A named parameter of a component, project or variant.
    /// </summary>
    public interface IParameter
    {
        string Name { get; }
        
        string Value { get; }

        // сущности могут иметь системные параметры, такие как «Designator» или «RevisionGUID» и т.д.
        bool IsSystemParameter { get; }
        
        /// <summary>
        /// Это подразумевает, что параметр компонента можно вариировать для сущности,
        /// т.е. для данной сущности на выбранный параметр сущности можно установить
        /// определенное значение для каждой сущности
        /// </summary>
        bool CanBeVaried { get; }
        
        
        /// <summary>
        /// Параметры вариантов отображаются полем ввода текста или выпадающим списком
        /// Если для параметра определены значения сущностей, то это Entity, иначе Text
        /// </summary>
        VariantParameterType Type { get; }
        
        
        /// <summary>
        /// Уникальный список значений, которые параметр компонента может принимать для других сущностей
        /// (не для той сущности, по которой он загружен в реализации интерфейса <see cref="IComponent"/>
        /// </summary>
        HashSet<string> AvailableEntityValues { get; }
    }
}
