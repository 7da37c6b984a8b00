using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Id and caption of a tab of the properties panel; the id alone tells two tabs apart.
    /// </summary>
    public struct TabGroupData
    {
        public TabGroupData(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
