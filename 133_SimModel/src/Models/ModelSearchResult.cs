using System.Collections.Generic;

namespace SimModel.Models
{
    /// <summary>
    /// A model found by name, with the model pin for each symbol pin in order.
    /// </summary>
    public class ModelSearchResult
    {
        public static ModelSearchResult EmptyResult { get; } = new ModelSearchResult();

        public bool Success { get; set; }

        public ModelSelectionResult ModelSelectionResult { get; set; } = ModelSelectionResult.EmptyResult;

        public List<int> PinOrder { get; set; } = new List<int>();
    }
}
