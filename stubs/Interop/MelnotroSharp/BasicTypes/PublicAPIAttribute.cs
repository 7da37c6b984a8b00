// Stand-in for the host's attribute MelnotroSharp.BasicTypes.PublicAPIAttribute, which marks types of its public API.
using System;

namespace MelnotroSharp.BasicTypes
{
    public sealed class PublicAPIAttribute : Attribute
    {
    }
}
