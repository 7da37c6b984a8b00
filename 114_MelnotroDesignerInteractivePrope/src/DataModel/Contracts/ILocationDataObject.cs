using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts
{
    /// <summary>
    /// Location.
    /// </summary>
    public interface ILocationDataObject : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject
    {
        /// <summary>
        /// X coordinate.
        /// </summary>
        Int32 X {get; set;}
        /// <summary>
        /// Y coordinate.
        /// </summary>
        Int32 Y {get; set;}
    }
}
