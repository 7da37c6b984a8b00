// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.ConstraintsType: the kind of a constraint row.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public class ConstraintsType
    {
        public ConstraintsType(bool isClass, ConstraintsGroup constraintsGroup = null)
        {
            IsClass = isClass;
            ConstraintsGroup = constraintsGroup ?? new ConstraintsGroup(ScopeGroupType.Component);
        }

        public ConstraintsGroup ConstraintsGroup { get; }

        /// <summary>True for a class of objects, false for a single object.</summary>
        public bool IsClass { get; }
    }
}
