#region using

using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Footprint.
    /// </summary>
    public interface ISchFootprint : Melnotro.Designer.InteractiveProperties.Contracts.IWrapperGroupEdit<ISchFootprint>
    {
        /// <summary>
        /// Marks the footprint that is current for the component. The setter and ChangeCurrent are
        /// separate members, so callers should not treat them as interchangeable.
        /// </summary>
        bool IsCurrent { get; set; }

        /// <summary>
        /// Changes whether the Footprint is the one, which is stored as PCB3DModelPath for the designored component.
        /// </summary>
        /// <param name="current">True - is current, otherwise false.</param>
        void ChangeCurrent(bool current);

        /// <summary>
        /// Footprint name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Footprint description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Model library kind
        /// </summary>
        RT_Library.TLibIdentifierKind? LibIdentifierKind { get; }

        /// <summary>
        /// PCB link
        /// </summary>
        string LibraryIdentifier { get; }

        /// <summary>
        /// Footprint unique Id
        /// </summary>
        string UniqueId { get; }
    }
}
