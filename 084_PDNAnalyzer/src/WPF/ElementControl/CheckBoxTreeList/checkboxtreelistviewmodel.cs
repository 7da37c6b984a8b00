/*
 * Backs a captioned list of checkable items that can form a tree, where each ItemData has a parent
 * and children. A parent's check state is derived from its children rather than stored. Writing a
 * check state does not change the item; the setter hands the item and the new value to a callback
 * given at construction. Because the shown states are computed, owners call RefreshVisual so
 * bindings re-read them. FillList replaces the whole collection, and ExtractSelectedContent
 * gathers the content of fully checked items.
 */
using PDNAnalyzer.WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PDNAnalyzer.WPF.ElementControl.CheckBoxTreeList
{
    public class CheckBoxTreeListViewModel:ViewModelBase
    {
        public ObservableCollection<ItemData> Items { get; }
        public string Caption { get; set; }

        public CheckBoxTreeListViewModel(string caption)
        {
            Caption = caption;
            Items = new ObservableCollection<ItemData>();
        }
        public void Clear()
        {
            Items.Clear();
        }
        public void FillList(List<ItemData> items)
        {
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }
        }
        /// <summary>
        /// Keeps only items whose state is exactly true; unchecked items and mixed (null) items are
        /// skipped, so an item with children counts only when all of its children are checked.
        /// </summary>
        public List<object> ExtractSelectedContent()
        {
            var result = new List<object>();
            foreach (var item in Items)
            {
                if (item.Selected.HasValue)
                {
                    if (item.Selected.Value)
                    {
                        result.Add(item.ContentObject);
                    }
                }
            }
            return result;
        }




        /// <summary>
        /// One row of the list: a leaf reports its own stored flag, an item with children reports
        /// the combined state of its children, and indentation grows with depth.
        /// </summary>
        public class ItemData:ViewModelBase
        {
            const int OneLevelOffset = 20;
            /// <summary>
            /// No-op default, replaced by whatever callback the constructor receives.
            /// </summary>
            Action<ItemData, bool?> onSelectionChanged = new Action<ItemData, bool?>((item, newValue) => { });
            int additionalVisualOffset;
            bool isSelected;
            bool isEnabled = true;
            public string Text { get; set; }
            public ItemData Parent { get; set; }
            public List<ItemData> Children { get; set; }
            public object ContentObject { get; set; }
            public bool? Selected
            {
                get
                {
                    if (HasChildren)
                    {
                        return AccumulatedChildrenState;
                    }
                    else
                    {
                        return isSelected;
                    }
                }
                // Stores nothing itself: the value, which may be null from a three-state checkbox,
                // goes with this item to the callback, and the callback decides what to change.
                set
                {
                    onSelectionChanged(this, value);
                }
            }
            /// <summary>
            /// Value the checkbox binds to: a disabled item shows as unchecked and ignores clicks,
            /// while its underlying Selected state is kept.
            /// </summary>
            public bool? SelectedVisual
            {
                get
                { 
                    if (!IsEnabled)
                    {
                        return false;
                    }
                    return Selected;
                }
                set
                {
                    if (!IsEnabled)
                    {
                        return;
                    }
                    Selected = value;
                }
            }
            public bool IsEnabled
            {
                get
                {
                    return isEnabled;
                }
                private set
                {
                    SetProperty(ref isEnabled, value);
                }
            }
            /// <summary>
            /// SelectedVisual depends on IsEnabled but is computed, so RefreshVisual is needed to
            /// announce its change.
            /// </summary>
            public void SetEnabled(bool enabled)
            {
                IsEnabled = enabled;
                RefreshVisual();
            }
            /// <summary>
            /// Selected, SelectedVisual and IsThreeState are computed from other state, so nothing
            /// else announces their changes; call this after an item or its children change.
            /// </summary>
            public void RefreshVisual()
            {
                OnPropertyChanged(nameof(Selected));
                OnPropertyChanged(nameof(SelectedVisual));
                OnPropertyChanged(nameof(IsThreeState));
                OnPropertyChanged(nameof(IsEnabled));
            }
            public bool IsThreeState
            {
                get
                {
                    return !Selected.HasValue;
                }
            }
            /// <summary>
            /// Counts Parent links up to a root, which is depth 0.
            /// </summary>
            public int DepthLevel
            {
                get
                {
                    if(Parent!=null)
                    {
                        return Parent.DepthLevel + 1;
                    }
                    return 0;
                }
            }
            /// <summary>
            /// For example, additionalOffset 1 on a grandchild of a root (depth 2) gives (1 + 2) *
            /// 20 = 60.
            /// </summary>
            public int VisualOffset
            {
                get
                {
                    return (additionalVisualOffset+DepthLevel) * OneLevelOffset;
                }
            }
            public bool HasChildren
            {
                get
                {
                    return Children.Count > 0;
                }
            }
            /// <summary>
            /// Writes through each child's Selected, so every change goes through that child's
            /// callback.
            /// </summary>
            public void SelectAllChildren(bool allChildrenSelected)
            {
                foreach (var child in Children)
                {
                    child.Selected = allChildrenSelected;
                }
            }
            /// <summary>
            /// Returns null as soon as any child is mixed or both checked and unchecked children
            /// have been seen; otherwise true if all are checked and false if all are unchecked.
            /// For example, true, true gives true and true, false gives null. With no children it
            /// returns false.
            /// </summary>
            public bool? AccumulatedChildrenState
            {
                get
                {
                    bool selected = false;
                    bool unselected = false;
                    foreach (var child in Children)
                    {
                        bool? childValue = child.Selected;
                        if (childValue == null)
                        {
                            return null;
                        }
                        if (childValue.Value)
                        {
                            selected = true;
                        }
                        else
                        {
                            unselected = true;
                        }
                        if (selected && unselected)
                        {
                            return null;
                        }
                    }
                    return selected;
                }
            }
            public ItemData(object contentObject, string text, bool isSelected, int additionalOffset, Action<ItemData, bool?> onSelectionChanged)
            {
                ContentObject = contentObject;
                Text = text;
                additionalVisualOffset = additionalOffset;
                this.onSelectionChanged = onSelectionChanged;
                this.isSelected = isSelected;
                Parent = null;
                Children = new List<ItemData>();
            }
        }
    }
}
