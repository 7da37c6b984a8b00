/*
 * Immutable pair of a name and a differential-pair suffix.
 */
namespace Melnotro.Sch.SignalCreator.Model
{
    public struct DifferentialPairNameInfo
    {
        public string Name { get; }

        public string DiffPairSuffix  { get; }

        /// <summary>
        /// Empty has both strings empty rather than null, unlike a default instance.
        /// </summary>
        public static DifferentialPairNameInfo Empty { get; } = new DifferentialPairNameInfo(string.Empty, string.Empty);

        public DifferentialPairNameInfo(string name, string diffPairSuffix)
        {
            this.Name = name;
            this.DiffPairSuffix = diffPairSuffix;
        }
    }
}
