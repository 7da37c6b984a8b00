using System;

namespace SelsaRix.ConfigurationStore
{
    /// <summary>
    /// Says whether the settings form shows a control for this configuration model; a subclass
    /// overrides the base class for the same control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ConfigurationControlVisibilityAttribute : Attribute
    {
        public ConfigurationControlVisibilityAttribute(ConfigurationControls control, bool visible)
        {
            Control = control;
            Visible = visible;
        }

        public ConfigurationControls Control { get; }

        public bool Visible { get; }
    }
}
