using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// Names the editor a property view model belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertiesViewModelAttribute : Attribute
    {
        public PropertiesViewModelAttribute(Type editorType)
        {
            EditorType = editorType;
        }

        public Type EditorType { get; }
    }
}
