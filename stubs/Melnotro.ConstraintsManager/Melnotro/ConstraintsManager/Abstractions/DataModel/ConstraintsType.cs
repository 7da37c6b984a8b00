// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.ConstraintsType: the kind of a constraint row.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public class ConstraintsType
    {
        public ConstraintsType(bool isClass)
        {
            IsClass = isClass;
        }

        /// <summary>The group of the rows; the stand-in knows one kind of group, components.</summary>
        public ConstraintsGroup ConstraintsGroup { get; } = new ConstraintsGroup(ScopeGroupType.Component);

        /// <summary>True for a class of objects, false for a single object.</summary>
        public bool IsClass { get; }
    }
}
