using System;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// Attribute normalizes the unevenness of the area boundaries of the headings  
/// </summary>
public class PropertyGroupAttribute : Attribute
{
    public int GroupId { get; }

    /// <summary>
    /// Group 0 is the default when no id is given. Usage is unrestricted here.
    /// </summary>
    public PropertyGroupAttribute(int groupId = 0)
    {
        GroupId = groupId;
    }
}
