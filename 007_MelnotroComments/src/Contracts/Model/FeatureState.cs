/*
 * Immutable pair of an availability flag and a state string, both set only in the constructor.
 */
namespace Melnotro.Comments.Contracts.Model
{
    public class FeatureState
    {
        public bool IsAvailable { get; }

        public string State { get; }

        public FeatureState(bool isAvailable, string state)
        {
            IsAvailable = isAvailable;
            State = state;
        }
    }
}
