/*
 * Holds wave names in one list per category, plus a map from category name to list that shows only
 * the non-empty ones. ClearCategories empties everything. After the lists are filled,
 * RemoveEmptyCategories rebuilds the map.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    /// <summary>
    /// The waves of a result sorted into the categories of the expression dialog, in the order the
    /// dialog lists them.
    /// </summary>
    public class WaveGroups
    {
        public List<string> All { get; } = new List<string>();
        public List<string> Digital { get; } = new List<string>();
        public List<string> Constants { get; } = new List<string>();
        public List<string> Voltages { get; } = new List<string>();
        public List<string> Currents { get; } = new List<string>();
        public List<string> Powers { get; } = new List<string>();
        public List<string> Conductivities { get; } = new List<string>();
        public List<string> ChargesAndFluxes { get; } = new List<string>();

        /// <summary>
        /// Its values are the category lists themselves, so waves added to a mapped list show
        /// through the map.
        /// </summary>
        public Dictionary<string, List<string>> WavesByCategories { get; } = new Dictionary<string, List<string>>();

        /// <summary>
        /// A new array on each read. Its order fixes the order in which RemoveEmptyCategories adds
        /// keys.
        /// </summary>
        private IEnumerable<KeyValuePair<string, List<string>>> Categories => new[]
        {
            new KeyValuePair<string, List<string>>("All", All),
            new KeyValuePair<string, List<string>>("Digital", Digital),
            new KeyValuePair<string, List<string>>("Constants", Constants),
            new KeyValuePair<string, List<string>>("Voltages", Voltages),
            new KeyValuePair<string, List<string>>("Currents", Currents),
            new KeyValuePair<string, List<string>>("Powers", Powers),
            new KeyValuePair<string, List<string>>("Conductivities", Conductivities),
            new KeyValuePair<string, List<string>>("Charges and Fluxes", ChargesAndFluxes),
        };

        public void ClearCategories()
        {
            foreach (var category in Categories)
            {
                category.Value.Clear();
            }
            // The map is cleared too, or it would keep keys for lists that are now empty.
            WavesByCategories.Clear();
        }

        /// <summary>
        /// Fills WavesByCategories with the categories that hold waves.
        /// </summary>
        public void RemoveEmptyCategories()
        {
            WavesByCategories.Clear();
            // If only Voltages and Currents hold waves, the map gets those two keys. A category
            // filled after this call appears only once it runs again.
            foreach (var category in Categories.Where(x => x.Value.Count > 0))
            {
                WavesByCategories.Add(category.Key, category.Value);
            }
        }
    }
}
