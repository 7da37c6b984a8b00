/*
 * Extension helpers for matching user profiles by ID or by a search filter, for finding a typed
 * child in the WPF visual tree, and for converting a rectangle from device pixels to
 * device-independent units.
 */
using System.Windows;
using System.Windows.Media;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Helpers;
using Melnotro.Controls.Wpf.WindowPlacement;
using Rect = Melnotro.Controls.Wpf.WindowPlacement.Rect;

namespace Melnotro.Comments.UI.Utilities
{
    internal static class ExtensionsInternal
    {
        /// <summary>
        /// An empty or null guid never matches. Otherwise the guid is compared with both UserID and
        /// GlobalUserID.
        /// </summary>
        public static bool IsUser(this UserProfileInfo userInfo, string guid)
        {
            if(string.IsNullOrEmpty(guid))
            {
                return false;
            }

            return CommonHelper.SameText(guid, userInfo.UserID) || CommonHelper.SameText(guid, userInfo.GlobalUserID);
        }

        public static bool IsMatch(this UserProfileInfo userInfo, string filter)
        {
            // An empty filter matches every user. Otherwise the fields are tried in order and the
            // first hit returns true.
            if(string.IsNullOrEmpty(filter))
            {
                return true;
            }

            if(userInfo.UserName.ContainsExt(filter))
            {
                return true;
            }

            if(userInfo.FirstName.ContainsExt(filter))
            {
                return true;
            }

            if(userInfo.LastName.ContainsExt(filter))
            {
                return true;
            }

            if(userInfo.EmailAddress.ContainsExt(filter))
            {
                return true;
            }

            if(Utils.GetUserNameDisplayString(userInfo).ContainsExt(filter))
            {
                return true;
            }
            return false;
        }

        public static bool ContainsExt(this string text, string value, System.StringComparison comparison = System.StringComparison.OrdinalIgnoreCase)
        {
            // Case-insensitive by default. An empty value is found at index 0, so it always
            // matches.
            return text.IndexOf(value, comparison) >= 0;
        }

        public static string GetUserID(this UserProfileInfo userInfo)
        {
            // Prefers UserID and falls back to GlobalUserID when AsNullIfEmpty turns an empty
            // UserID into null.
            return userInfo.UserID.AsNullIfEmpty() ?? userInfo.GlobalUserID;
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T, optionally with the
        /// given Name; a null parent gives null. It recurses only into children that are not T, so
        /// a T whose name does not match is skipped along with its subtree.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string childName = null)
            where T : DependencyObject
        {
            if(parent == null)
            {
                return null;
            }

            T foundChild = null;

            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for(var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if(!(child is T))
                {
                    foundChild = FindChild<T>(child, childName);

                    if(foundChild != null)
                    {
                        break;
                    }
                }
                else if(!string.IsNullOrEmpty(childName))
                {
                    if(!(child is FrameworkElement frameworkElement && frameworkElement.Name == childName))
                    {
                        continue;
                    }

                    foundChild = (T)child;
                    break;
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        public static Rect AdjustByScreenScaleFactorFromVisual(this Rect rect, Visual visual)
        {
            // A null visual, or one with no presentation source, returns the rectangle unchanged.
            if(visual == null)
            {
                return rect;
            }

            var source = PresentationSource.FromVisual(visual);
            if(source == null)
            {
                return rect;
            }

            // For example, at 150% scaling M11 is 1.5, so Left 300 becomes 200. The int cast
            // truncates the results.
            double scaleWidth = source.CompositionTarget.TransformToDevice.M11;
            double scaleHeight = source.CompositionTarget.TransformToDevice.M22;

            return new Rect
            {
                Left = (int)(rect.Left / scaleWidth),
                Right = (int)(rect.Right / scaleWidth),
                Top = (int)(rect.Top / scaleHeight),
                Bottom = (int)(rect.Bottom / scaleHeight)
            };
        }
    }
}
