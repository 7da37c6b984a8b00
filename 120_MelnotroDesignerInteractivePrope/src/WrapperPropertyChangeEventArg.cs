/*
 * Event data for a change coming from a wrapper. It carries the view-model property name, the
 * wrapper that changed and the wrapper's own property name, all fixed at construction. Deriving
 * from HandledEventArgs lets a handler set Handled to mark the change as processed.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class WrapperPropertyChangeEventArg : HandledEventArgs
    {
        #region Fields

        private readonly string viewModelPropertyName;
        private readonly IBaseWrapper wrapper;
        private readonly string wrapperPropertyName;

        #endregion

        #region Constructors

        public WrapperPropertyChangeEventArg(string viewModelPropertyName, IBaseWrapper wrapper, string wrapperPropertyName)
        {
            this.viewModelPropertyName = viewModelPropertyName;
            this.wrapper = wrapper;
            this.wrapperPropertyName = wrapperPropertyName;
        }

        #endregion

        #region Methods

        public string ViewModelPropertyName => viewModelPropertyName;

        public IBaseWrapper Wrapper => wrapper;

        public string WrapperPropertyName => wrapperPropertyName;

        #endregion
    }
}
