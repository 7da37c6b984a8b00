namespace Melnotro.Designer.InteractiveProperties.Contracts.Attributes
{
    /// <summary>
    /// The kind of value a <see cref="PropertyEditorAttribute"/> edits.
    /// </summary>
    public enum ePropertyValueKind
    {
        ePropertyValueKind_Visual
    }
}
