/*
 * Holds one project parameter's name, value and source for display, copied from a
 * ManagedProjectParameter DTO; only this assembly can change them afterwards.
 */
using System.Diagnostics;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters
{
    /// <summary>
    /// Shows entries in the debugger as, for example, "[FromLocalBoard] Nets=12".
    /// </summary>
    [DebuggerDisplay("[{Source}] {Name,nq}={Value,nq}")]
    public class ProjectParameterViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Lets derived view models be built without a DTO and set the properties themselves.
        /// </summary>
        protected ProjectParameterViewModel()
        {
        }

        public ProjectParameterViewModel(ManagedProjectParameter parameter) : this()
        {
            Name = parameter.ParameterName;
            Value = parameter.ParameterValue;
            Source = parameter.ParameterSource;
        }

        public string Name { get; internal set; }

        public string Value { get; internal set; }

        public ProjectParameterSource Source { get; internal set; }
    }
}
