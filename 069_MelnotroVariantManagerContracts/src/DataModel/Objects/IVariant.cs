using System.Collections.Generic;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    /// <summary>
    /// An assembly variant of the board, with its output flags and its own parameters.
    /// </summary>
    public interface IVariant
    {
        string Name { get; }
        
        //«Is Ignored» - указывает, следует ли игнорировать данный вариант
        bool IsIgnorable { get; }
        
        // «Allow For Fabrication Outputs» - указает, что данный вариант будет задействован в печати выходных данных на основе платы
        bool AllowForFabricationOutputs { get; } 

        // «Allow For Paste Mask» - указывает, что данный вариант будет учтен при создании результирующего компонента печатной платы.
        bool AllowForPasteMask { get; } 
        

        /// <summary>
        /// Уникальный список параметров для каждого варианта <see cref="IVariant"/>
        /// параметр «DM_VariantTechnicalName» не появляется в этом списке, но он указан в документе «.pcb»
        /// </summary>
        IReadOnlyCollection<IParameter> Parameters { get; }
    }
}
