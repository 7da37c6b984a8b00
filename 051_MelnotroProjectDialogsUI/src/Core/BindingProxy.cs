/*
 * Keeps an arbitrary object in the Data property of a Freezable. A Freezable picks up an inherited
 * DataContext even when it is declared as a resource, so elements outside the visual tree can
 * reach Data through a StaticResource.
 */
using System.Windows;

namespace Melnotro.ProjectDialogs.UI.Core
{
    public class BindingProxy : Freezable
    {
        #region Свойства

        #region Data

        /// <summary>
        /// The <see cref="Data" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        #endregion

        #endregion Свойства

        /// <summary>
        /// Freezable needs this factory to create new instances when it clones the object.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
