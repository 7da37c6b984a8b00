/*
 * Harness connector entry contract that joins group editing of entries, a font editor with
 * justification, and a settable entry string.
 */
#region

using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Harness connector entry interface
    /// </summary>
    public interface ISchHarnessEntry : Melnotro.Designer.InteractiveProperties.Contracts.IWrapperGroupEdit<ISchHarnessEntry>, IFontWrapperEditor
    {
        /// <summary>
        /// Entry value
        /// </summary>
        string Entry {get;set;}

        /// <summary>
        /// Read-only flag, unlike the settable Entry, so callers can query it but only
        /// implementations decide its value.
        /// </summary>
        bool IsDefinedValue { get; }
    }
}
