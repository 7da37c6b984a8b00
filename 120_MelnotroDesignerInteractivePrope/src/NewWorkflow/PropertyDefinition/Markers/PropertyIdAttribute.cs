using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.PropertyDefinition.Markers
{
    /// <summary>
    /// Names a property view model: its fixed id and its name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertyIdAttribute : Attribute
    {
        public PropertyIdAttribute(string id, string name)
        {
            Id = new Guid(id);
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }
    }
}
