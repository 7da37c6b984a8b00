namespace Melnotro.Sch.Data.Project.Project
{
    /// <summary>
    /// The net name endings that mark the positive and the negative net of a differential pair.
    /// </summary>
    public class DifferentialPairSuffix
    {
        public DifferentialPairSuffix(string positive, string negative)
        {
            Positive = positive;
            Negative = negative;
        }

        public string Positive { get; }

        public string Negative { get; }
    }
}
