namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// One row of a selection filter that the user can check.
    /// </summary>
    public interface ISelectionFilterItem
    {
        string ObjectCaption { get; }

        bool Checked { get; set; }

        /// <summary>Rereads the item's caption and state.</summary>
        void NotifyPropertiesChanged();
    }
}
