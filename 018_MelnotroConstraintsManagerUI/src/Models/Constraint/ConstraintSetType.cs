namespace Melnotro.ConstraintsManager.UI.Models.Constraint
{
    /// <summary>
    /// What the constraint dialog adds or edits: a constraint profile or a group of objects.
    /// </summary>
    public enum ConstraintSetType
    {
        ConstraintSet,
        Group
    }
}
