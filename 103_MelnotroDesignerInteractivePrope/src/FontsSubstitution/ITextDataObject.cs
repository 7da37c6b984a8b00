namespace Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution
{
    /// <summary>
    /// A text whose font the font substitution can replace by name.
    /// </summary>
    public interface ITextDataObject
    {
        string FontNameStr { get; set; }
    }
}
