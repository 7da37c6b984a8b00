/*
 * Extends StackPanel with settings for a panel made of groups. These include the list of
 * GroupDefinition objects, an attached Group property that tags any element with the name of the
 * group it belongs to, and an attached MaxHeightInDialog. It also carries the dialog's default and
 * minimum sizes, the dialog content's proportion and scroll side, and search and direct-content
 * flags. The class adds no layout or grouping behaviour beyond StackPanel's. Other code reads
 * these values, while each instance starts with its own empty GroupDefinitions list.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts.Views;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class GroupPanel : StackPanel
    {
        /// <summary>
        /// The metadata default is null instead of a list, because a reference default in metadata
        /// would be one list shared by every panel; the constructor supplies a fresh list per
        /// instance instead.
        /// </summary>
        public static readonly DependencyProperty GroupDefinitionsProperty =
            DependencyProperty.Register("GroupDefinitions", typeof(List<GroupDefinition>), typeof(GroupPanel),
                new PropertyMetadata(null));

        /// <summary>
        /// An attached property, so any element, not only a child of this class, can carry a group
        /// name; unset elements return null.
        /// </summary>
        public static readonly DependencyProperty GroupProperty = DependencyProperty.RegisterAttached("Group",
            typeof(string), typeof(GroupPanel), new PropertyMetadata(null));

        /// <summary>
        /// Name of the group used to collect all orphaned controls.
        /// </summary>
        public const string MiscellaneousGroupName = "Miscellaneous";

        public static readonly DependencyProperty UsePanelSearchProperty = DependencyProperty.Register("UsePanelSearch",
            typeof(bool), typeof(GroupPanel), new PropertyMetadata(false));
        
        public static readonly DependencyProperty UseDirectContentProperty = DependencyProperty.Register("UseDirectContent",
            typeof(bool), typeof(GroupPanel), new PropertyMetadata(false));

        /// <summary>
        /// NaN marks "no limit set". Callers must test it with double.IsNaN, since NaN never
        /// compares equal to itself.
        /// </summary>
        public static readonly DependencyProperty MaxHeightInDialogProperty =
            DependencyProperty.RegisterAttached("MaxHeightInDialog", typeof(double), typeof(GroupPanel),
                new PropertyMetadata(double.NaN));

        /// <summary>
        /// The wrapper refers to DialogContentScrollProperty, which is declared further down; that
        /// works because it is only read at run time, after static initialization.
        /// </summary>
        public DialogContentScroll DialogContentScroll
        {
            get { return (DialogContentScroll)GetValue(DialogContentScrollProperty); }
            set { SetValue(DialogContentScrollProperty, value); }
        }

        public DialogContentProportion DialogContentProportion
        {
            get { return (DialogContentProportion)GetValue(DialogContentProportionProperty); }
            set { SetValue(DialogContentProportionProperty, value); }
        }

        /// <summary>
        /// The Get/Set pair with this exact naming is what lets XAML write
        /// GroupPanel.MaxHeightInDialog on other elements; a null obj throws
        /// NullReferenceException.
        /// </summary>
        public static double GetMaxHeightInDialog(DependencyObject obj)
        {
            return (double)obj.GetValue(MaxHeightInDialogProperty);
        }

        public static void SetMaxHeightInDialog(DependencyObject obj, double value)
        {
            obj.SetValue(MaxHeightInDialogProperty, value);
        }

        public static readonly DependencyProperty DialogMinWidthProperty =
            DependencyProperty.Register("DialogMinWidth", typeof(double), typeof(GroupPanel),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty DialogMinHeightProperty =
            DependencyProperty.Register("DialogMinHeight", typeof(double), typeof(GroupPanel),
                new PropertyMetadata(0.0));

        /// <summary>
        /// Default dialog size is 800 by 600, and the minimums default to 0, so no minimum applies
        /// until one is set.
        /// </summary>
        public static readonly DependencyProperty DialogWidthProperty =
            DependencyProperty.Register("DialogWidth", typeof(double), typeof(GroupPanel), new PropertyMetadata(800.0));

        public static readonly DependencyProperty DialogHeightProperty =
            DependencyProperty.Register("DialogHeight", typeof(double), typeof(GroupPanel), new PropertyMetadata(600.0));

        public static readonly DependencyProperty DialogContentProportionProperty =
            DependencyProperty.Register("DialogContentProportion", typeof(DialogContentProportion), typeof(GroupPanel),
                new PropertyMetadata(DialogContentProportion.RightMoreThanLeft));

        public static readonly DependencyProperty DialogContentScrollProperty =
            DependencyProperty.Register("DialogContentScroll", typeof(DialogContentScroll), typeof(GroupPanel),
                new PropertyMetadata(DialogContentScroll.Left));

        public double DialogMinHeight
        {
            get { return (double)GetValue(DialogMinHeightProperty); }
            set { SetValue(DialogMinHeightProperty, value); }
        }

        public double DialogMinWidth
        {
            get { return (double)GetValue(DialogMinWidthProperty); }
            set { SetValue(DialogMinWidthProperty, value); }
        }

        public double DialogHeight
        {
            get { return (double) GetValue(DialogHeightProperty); }
            set { SetValue(DialogHeightProperty, value); }
        }

        public double DialogWidth
        {
            get { return (double) GetValue(DialogWidthProperty); }
            set { SetValue(DialogWidthProperty, value); }
        }

        public bool UseDirectContent
        {
            get { return (bool)GetValue(UseDirectContentProperty); }
            set { SetValue(UseDirectContentProperty, value); }
        }

        /// <summary>
        /// The accessor pair that XAML needs for GroupPanel.Group; it returns null when an element
        /// has no group assigned.
        /// </summary>
        public static string GetGroup(DependencyObject obj)
        {
            return (string)obj.GetValue(GroupProperty);
        }

        public static void SetGroup(DependencyObject obj, string value)
        {
            obj.SetValue(GroupProperty, value);
        }

        public GroupPanel()
        {
            // This is a local value, so a later ClearValue(GroupDefinitionsProperty) would return
            // the property to its null default.
            GroupDefinitions = new List<GroupDefinition>();
        }

        /// <summary>
        /// Adding to or removing from the list in place raises no property change; only assigning a
        /// new list does.
        /// </summary>
        public List<GroupDefinition> GroupDefinitions
        {
            get { return (List<GroupDefinition>)GetValue(GroupDefinitionsProperty); }
            set { SetValue(GroupDefinitionsProperty, value); }
        }
        
        public bool UsePanelSearch
        {
            get { return (bool)GetValue(UsePanelSearchProperty); }
            set { SetValue(UsePanelSearchProperty, value); }
        }
    }
}
