using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Names the wrapper property that changed.
    /// </summary>
    public class WrapperPropertyChangedEventArgs : EventArgs
    {
        public WrapperPropertyChangedEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
