/*
 * Represents all other groups with one visibility state. After SubscribeEvents, a change in any
 * item recomputes IsVisible, which is true only when every other item is visible. Setting this
 * item's IsVisible pushes the value to those items instead. A shared isStateInitializing flag
 * keeps the two directions from re-entering each other.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Controls
{
    public class PropertiesGroupItemAll : PropertiesGroupItem
    {
        public PropertiesGroupItemAll(List<PropertiesGroupItem> items)
        {
            Items = items;

            SetValue(IsInternalObjectPropertyKey, true);
        }


        public List<PropertiesGroupItem> Items { get; }


        #region UpdateState

        public void UpdateState()
        {
            // A null Items gives false, and an empty list gives true, because All over no elements
            // is true.
            IsVisible = Items?.Where(x => x != this).All(x => x.IsVisible) ?? false;
        }


        /// <summary>
        /// Set for the duration of each sync, so a nested call arriving then returns at once, such
        /// as an item event raised by ChangeVisibility.
        /// </summary>
        private bool isStateInitializing;


        public void UnsubscribeEvents()
        {
            foreach (PropertiesGroupItem x in Items)
            {
                x.VisibilityChanged -= OnItemVisibilityChanged;
            }
        }


        public void SubscribeEvents()
        {
            foreach (PropertiesGroupItem x in Items)
            {
                x.VisibilityChanged += OnItemVisibilityChanged;
            }
        }


        private void OnItemVisibilityChanged(object sender, bool e)
        {
            if (isStateInitializing)
            {
                return;
            }

            try
            {
                isStateInitializing = true;

                IsVisible = Items.Where(x => x != this).All(x => x.IsVisible);
            }
            finally
            {
                isStateInitializing = false;
            }
        }


        protected override void ChangeVisibility()
        {
            if (isStateInitializing)
            {
                return;
            }

            try
            {
                isStateInitializing = true;

                foreach (var x in Items.Where(x => x != this))
                {
                    x.IsVisible = IsVisible;
                }
            }
            finally
            {
                isStateInitializing = false;
            }
        }


        /// <summary>
        /// Overridden with an empty body, so this item's own changes raise no VisibilityChanged.
        /// </summary>
        protected override void OnVisibilityChanged(bool e)
        {
            // do not fire event
        } 

        #endregion
    }
}
