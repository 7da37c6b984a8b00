namespace SimModel.DataModels.ImplementationsData
{
    /// <summary>
    /// A pin of the symbol; owner part 0 belongs to every part.
    /// </summary>
    public class SchPin
    {
        public SchPin(string designator, string name, int ownerPartId)
        {
            Designator = designator;
            Name = name;
            OwnerPartId = ownerPartId;
        }

        public string Designator { get; }

        public string Name { get; }

        public int OwnerPartId { get; }
    }
}
