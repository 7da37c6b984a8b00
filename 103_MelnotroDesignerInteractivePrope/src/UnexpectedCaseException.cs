using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Thrown where a switch meets a value none of its cases names.
    /// </summary>
    public class UnexpectedCaseException : Exception
    {
    }
}
