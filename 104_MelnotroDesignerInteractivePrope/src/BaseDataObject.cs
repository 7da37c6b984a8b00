using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Base of the data objects the property providers wrap around a document's objects; the panel
    /// shows its name for the selection.
    /// </summary>
    public abstract class BaseDataObject : IDataObject
    {
        public virtual string DisplayName => GetType().Name;

        /// <summary>A data object that writes through to its document at once has nothing to prepare.</summary>
        public virtual void BeforeApplyCumulativeChanges()
        {
        }

        /// <summary>A data object that writes through to its document at once has nothing to commit.</summary>
        public virtual void ApplyCumulativeChanges()
        {
        }

        /// <summary>Runs the data object's public method of the command's name.</summary>
        public virtual void ExecuteAccumulableCommand(IAccumulableCommandDescriptor commandDescriptor)
        {
            var method = GetType().GetMethod(commandDescriptor.CommandName)
                         ?? throw new PropertyNotFoundException(commandDescriptor.CommandName, GetType().Name);
            method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { commandDescriptor } : null);
        }
    }
}
