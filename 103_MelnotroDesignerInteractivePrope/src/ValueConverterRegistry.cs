using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Value converter types by the name a property's ConverterTypeAttribute gives.
    /// </summary>
    public class ValueConverterRegistry : Dictionary<string, Type>
    {
    }
}
