namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Thrown by a property view model when the text typed for a value cannot be accepted; the
    /// message says why.
    /// </summary>
    public class ValidationException : System.Exception
    {
        public ValidationException(string message) : base(message)
        {
        }
    }
}
