using SimModel.DataModels.ImplementationFiles;

namespace SimModel.Models
{
    /// <summary>
    /// The model picked from a source; EmptyResult stands for no selection.
    /// </summary>
    public class ModelSelectionResult
    {
        public static ModelSelectionResult EmptyResult { get; } = new ModelSelectionResult();

        public bool Success { get; set; }

        public string LibraryIdentifier { get; set; }

        public string ModelPath { get; set; }

        public string ModelName { get; set; }

        public int ModelType { get; set; } = -1;

        public SimImplementationFile ImplementationFile { get; set; }
    }
}
