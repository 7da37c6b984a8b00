using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Id and caption of a sub-group, the rows of a group shown under one caption.
    /// </summary>
    public struct SubGroupData
    {
        public SubGroupData(Guid id, string name)
        {
            Id = id;
            Name = name;
            DataTemplateKey = null;
        }

        /// <summary>
        /// A sub-group whose caption is drawn with the data template of the given resource key.
        /// </summary>
        public SubGroupData(Guid id, string name, string dataTemplateKey)
        {
            Id = id;
            Name = name;
            DataTemplateKey = dataTemplateKey;
        }

        public Guid Id { get; }

        public string Name { get; }

        public string DataTemplateKey { get; }

        public override string ToString() => Name;
    }
}
