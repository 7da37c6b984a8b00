/*
 * Declares one member, SetDiffPairSource, for implementing types to provide.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public interface IDiffPairLengthSource
    {
        void SetDiffPairSource();
    }
}
