// Stand-in for the host SDK's Melnotro.Dxp.Annotations.UsedImplicitlyAttribute: marks a type that is created by reflection.
using System;

namespace Melnotro.Dxp.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
