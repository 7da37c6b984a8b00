/*
 * Recursively walks a WPF visual tree and records each FrameworkElement with its depth, plus
 * optionally those carrying a VmProperty name. It applies each element's template before
 * descending, so that template-generated parts are walked too. It also provides helpers that bind
 * one element's visibility to another's and build the Views and Images folder paths beside the
 * running assembly.
 */
using Melnotro.Controls.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public static class Utils
    {
        private static readonly string namespaceToIgnore = "Melnotro.Controls.Wpf";

        private static readonly List<Type> exclusions = new List<Type>
        {
            typeof(GridPanel),
            typeof(LabelShortcut),
            typeof(global::Melnotro.Controls.Wpf.Label)
        };

        /// <summary>
        /// Level is the depth of startNode's children: direct children get 0, their children 1, and
        /// so on.
        /// </summary>
        internal static void FindChildren
        (
            Dictionary<FrameworkElement, int> results,
            Dictionary<FrameworkElement, string> namedFrameworkElements,
            DependencyObject startNode,
            int level = 0,
            bool isWarmup = false
        )
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(startNode);
            for (var i = 0; i < childrenCount; i++)
            {
                // Children that are not FrameworkElements are skipped along with their whole
                // subtree.
                var child = VisualTreeHelper.GetChild(startNode, i) as FrameworkElement;
                if (child == null) continue;
                var type = child.GetType();
                // TryAdd keeps the first depth recorded if the same element is reached again.
                results.TryAdd(child, level);
                if (namedFrameworkElements != null)
                {
                    var name = VmProperty.GetName(child);
                    if (!string.IsNullOrEmpty(name))
                    {
                        namedFrameworkElements.TryAdd(child, name);
                    }
                }

                // Controls from the Melnotro.Controls.Wpf namespace are recorded but not descended
                // into, apart from the types in exclusions. Their inner parts are never bound.
                if (type.Namespace == namespaceToIgnore && !exclusions.Contains(type)) continue;
                if (child is LogicalGroup group)
                {
                    // LogicalGroup receives the isWarmup flag, but the recursive call below does
                    // not pass it on, so nested groups get false.
                    group.ApplyTemplate(isWarmup);
                }
                else
                {
                    // The template is applied before recursing so its generated children are
                    // present in the visual tree when they are counted.
                    child.ApplyTemplate();
                }

                FindChildren(results, namedFrameworkElements, child, level + 1);
            }
        }

        /// <summary>
        /// A utility method to quickly link one control's visibility to another's.
        /// </summary>
        public static void LinkVisibilityBinding(DependencyObject targetOject, object sourceObject)
        {
            // Default mode uses the Visibility property's own default binding mode, and the source
            // trigger only matters if values flow back to the source.
            var binding = new Binding
            {
                Source = sourceObject,
                Path = new PropertyPath("Visibility"),
                Mode = BindingMode.Default,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            BindingOperations.SetBinding(targetOject, UIElement.VisibilityProperty, binding);
        }

        public static string GetViewsLocation()
        {
            // For an assembly loaded from bin/App.dll this gives bin/Views.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Views");
        }

        public static string GetImagesLocation()
        {
            // This gives the Images folder inside the Views folder, for example bin/Views/Images.
            return Path.Combine(Utils.GetViewsLocation(), "Images");
        }
    }
}
