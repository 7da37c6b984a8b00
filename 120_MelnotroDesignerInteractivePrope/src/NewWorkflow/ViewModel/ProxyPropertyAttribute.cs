using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// Names, comma-separated, the members that stand behind a property: whether it is defined, how
    /// it is updated and its underlying value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ProxyPropertyAttribute : Attribute
    {
        public ProxyPropertyAttribute(string memberNames)
        {
            MemberNames = memberNames.Split(',');
        }

        public string[] MemberNames { get; }
    }
}
