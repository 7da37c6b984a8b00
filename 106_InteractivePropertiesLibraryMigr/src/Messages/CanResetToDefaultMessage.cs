/*
 * Message event carrying a settable CanExecute flag that starts as false.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.View.Messages
{
    public class CanResetToDefaultMessage : IMessageEvent
    {
        public CanResetToDefaultMessage()
        {
            this.CanExecute = false;
        }
        
        public bool CanExecute { get; set; }
    }
}
