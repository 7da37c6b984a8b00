namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>Stands for an object whose kind the panel no longer edits; it shows only its description.</summary>
    public class DeprecatedDataObject : BaseDataObject
    {
        private readonly string description;

        public DeprecatedDataObject(string description, object externalObject)
        {
            this.description = description;
        }

        public override string DisplayName => description;
    }
}
