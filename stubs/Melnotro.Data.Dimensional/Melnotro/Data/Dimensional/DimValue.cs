// Stand-in for the host's dimensional values library type Melnotro.Data.Dimensional.DimValue: any dimensional value, as editors show it.
namespace Melnotro.Data.Dimensional
{
    public struct DimValue
    {
        private readonly IDimValue value;

        public DimValue(IDimValue value)
        {
            this.value = value;
        }

        /// <summary>The value's own text (its number and unit); the stand-in knows no other layout.</summary>
        public string ToString(string format, bool useShortUnits) => value?.ToString() ?? string.Empty;

        public string ToString(string format, DimPreferences preferences) => ToString(format, true);

        public override string ToString() => ToString(null, true);
    }
}
