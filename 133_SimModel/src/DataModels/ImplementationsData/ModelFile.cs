namespace SimModel.DataModels.ImplementationsData
{
    /// <summary>
    /// The model file found for the model: where it was found and its text.
    /// </summary>
    public class ModelFile
    {
        public ModelFile(string foundIn, string modelFileText)
        {
            FoundIn = foundIn;
            ModelFileText = modelFileText;
        }

        public string FoundIn { get; }

        public string ModelFileText { get; }
    }
}
