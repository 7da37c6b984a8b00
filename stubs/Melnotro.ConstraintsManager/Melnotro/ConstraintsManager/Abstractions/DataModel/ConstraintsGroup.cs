// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.ConstraintsGroup: the group of design rows a constraint kind belongs to.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public class ConstraintsGroup
    {
        public ConstraintsGroup(ScopeGroupType classType)
        {
            ClassType = classType;
        }

        /// <summary>The kind of object the group's rows name.</summary>
        public ScopeGroupType ClassType { get; }
    }
}
