namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A property view that shows the part choice summary of its component while the flag holds.
    /// </summary>
    public interface IHasPartChoices
    {
        bool IsVisiblePartChoiceSummary { get; }
    }
}
