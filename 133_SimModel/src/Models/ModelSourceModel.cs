/*
 * Pairs a model source with its display name; both are fixed at construction and never change.
 */
namespace SimModel.Models
{
    public class ModelSourceModel
    {
        public ModelSourceModel(ModelSource source, string name)
        {
            Source = source;
            Name = name;
        }

        public ModelSource Source { get; }

        public string Name { get; }
    }
}
