using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// One row of a directive's constraint grid: a rule, a net or differential-pair class, or a
    /// differential pair, shown by name and value.
    /// </summary>
    public interface IConstraintParameter : IWrapperGroupEdit<IConstraintParameter>, IBaseWrapper
    {
        string Name { get; set; }

        string Value { get; set; }

        /// <summary>The name the grid shows.</summary>
        string DisplayName { get; }

        /// <summary>True where the row is edited through its own dialog, not in the grid cell.</summary>
        bool DisableInPlaceEdit { get; }

        /// <summary>Whether the constraint's object is shown on the sheet.</summary>
        bool IsVisible { get; set; }
    }
}
