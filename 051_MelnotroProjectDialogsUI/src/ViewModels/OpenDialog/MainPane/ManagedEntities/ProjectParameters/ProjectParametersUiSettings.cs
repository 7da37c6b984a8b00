/*
 * Keeps the parameter pane's UI state: whether parameters are visible and, for each of the five
 * fixed group names, whether the group is expanded.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters
{
    public class ProjectParametersUiSettings
    {
        /// <summary>
        /// Asking for or setting the expand state of an unknown name throws.
        /// </summary>
        private Dictionary<string, bool> groupExpandState = new Dictionary<string, bool>
        {
            {ProjectParametersCategorizer.GroupName.Project, true},
            {ProjectParametersCategorizer.GroupName.Design, true},
            {ProjectParametersCategorizer.GroupName.LayerStack, true},
            {ProjectParametersCategorizer.GroupName.Board, true},
            {ProjectParametersCategorizer.GroupName.Custom, true}
        };

        /// <summary>
        /// Starts false, so parameters stay hidden until a caller turns them on.
        /// </summary>
        private bool isVisibleParameters;

        public bool IsVisibleParameters
        {
            get
            {
                return isVisibleParameters;
            }
            set
            {
                isVisibleParameters = value;
            }
        }

        /// <summary>
        /// All groups start expanded. TryGetValue finds the value and checks the name in one
        /// lookup.
        /// </summary>
        public bool GetIsGroupExpanded(string groupName)
        {
            if (!groupExpandState.TryGetValue(groupName, out bool result))
            {
                throw new ArgumentException(nameof(groupName));
            }
            return result;
        }

        /// <summary>
        /// Only existing names may be updated, so the set of groups never grows beyond the five
        /// created here.
        /// </summary>
        public void SetIsGroupExpanded(string groupName, bool value)
        {
            if (!groupExpandState.ContainsKey(groupName))
            {
                throw new ArgumentException(nameof(groupName));
            }
            groupExpandState[groupName] = value;
        }
    }
}
