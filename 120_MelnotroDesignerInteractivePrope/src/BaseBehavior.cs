/*
 * Provides the base for behaviors that decide whether view-model properties are enabled and
 * visible, and that push those states, values and change notifications back to the view model.
 * Every lookup goes through ViewModel.GetPropertyByName, and a missing property is treated as
 * absent rather than as an error: reads return default or false, and writes are skipped. The
 * enabled and visible updates use sets kept on the view model, so each property name is processed
 * only once while it stays in the set. The generic subclass only narrows ViewModel to a concrete
 * view-model type.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public abstract class BaseBehavior : IBehavior
    {
        #region Constructor

        protected BaseBehavior(BaseViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        #endregion

        #region IBehavior

        public BaseViewModel ViewModel { get; }

        /// <summary>
        /// Every property is enabled exactly when the IsEditable property value is true, so a view
        /// model without that property yields false and disables them all.
        /// </summary>
        public virtual bool GetPropertyEnabled(string propertyName)
        {
            return IsEditable;
        }

        public virtual bool GetPropertyVisible(string propertyName)
        {
            // Non-searchable properties are always visible. A searchable one stays visible only
            // while its current Visible flag is set, so the result follows whatever last set that
            // flag.
            return !IsSearchableProperty(propertyName) || IsVisibleProperty(propertyName);
        }


        protected void ReloadPropertyValue(string propertyName)
        {
            ViewModel.EmitPropertyChangedEvent(propertyName);
        }

        protected void UpdatePropertyEnabled(string propertyName)
        {
            // HashSet.Add returns false for a name already recorded, so repeated requests for the
            // same property return early. The state itself comes from the view model's
            // GetPropertyEnabled, which can differ from this class's override.
            if (!ViewModel.UpdatedPropertiesEnabled.Add(propertyName))
                return;

            var vmProperty = ViewModel.GetPropertyByName(propertyName);
            if (vmProperty != null)
            {
                vmProperty.Enabled = ViewModel.GetPropertyEnabled(propertyName);
            }
        }

        protected void UpdatePropertyValue(string propertyName, object propertyValue)
        {
            var vmProperty = ViewModel.GetPropertyByName(propertyName);
            if (vmProperty != null)
            {
                vmProperty.Value = propertyValue;
            }
        }

        protected void UpdatePropertyVisible(string propertyName)
        {
            // This uses the same once-per-name guard as UpdatePropertyEnabled, with the visible
            // set instead.
            if (!ViewModel.UpdatedPropertiesVisible.Add(propertyName))
                return;

            var vmProperty = ViewModel.GetPropertyByName(propertyName);
            if (vmProperty != null)
            {
                vmProperty.Visible = ViewModel.GetPropertyVisible(propertyName);
            }
        }

        public virtual void ViewModelPropertyChanged(string propertyName)
        {
        }

        public virtual void UpdateDependentProperties(string propertyName)
        {
        }

        public virtual void SetInitialState()
        {
        }

        public virtual void ViewCommandInvoked(string commandName)
        {
        }
        #endregion

        #region Helpers

        protected T GetPropertyValue<T>(string propertyName)
        {
            var vmProperty = ViewModel.GetPropertyByName(propertyName);

            if (vmProperty != null)
            {
                // The cast requires the stored value to be a T. A missing property yields
                // default(T), for example false for bool.
                return (T)vmProperty.Value;
            }

            return default(T);
        }

        protected bool IsSearchableProperty(string propertyName)
        {
            var vmProperty = ViewModel.GetPropertyByName(propertyName);

            if (vmProperty != null)
            {
                // IsSearchable is nullable, and an unset value counts as not searchable.
                if (vmProperty.IsSearchable != null)
                {
                    return vmProperty.IsSearchable.Value;
                }
            }

            return false; // it is normally false
        }

        protected bool IsVisibleProperty(string propertyName)
        {
            var vmProperty = ViewModel.GetPropertyByName(propertyName);

            return vmProperty != null && vmProperty.Visible;
        }
			
		protected bool IsPropertyValueDefined(string propertyName)
		{
			var vmProperty = ViewModel.GetPropertyByName(propertyName);
			
			return vmProperty != null && vmProperty.ValueDefined;
        }

        protected bool IsEditable => GetPropertyValue<bool>("IsEditable");

        #endregion
    }

    public abstract class BaseBehavior<TViewModel> : BaseBehavior
        where TViewModel : BaseViewModel
    {
        #region Constructors

        protected BaseBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        #endregion

        #region IBehavior

        /// <summary>
        /// This hides the base property with a cast. Because the constructor accepts any
        /// BaseViewModel, a view model of another type only surfaces here, as an
        /// InvalidCastException on access.
        /// </summary>
        public new TViewModel ViewModel => (TViewModel)base.ViewModel;

        #endregion
    }
}
