using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public static class Constants
    {
        /// <summary>
        /// For each view model type, the properties that stay editable when the object is
        /// read-only; keys are the view model type names.
        /// </summary>
        public static Dictionary<string, List<string>> EditablePropertiesOfReadonlyObjects = new()
        {
            { "SchComponentViewModel", new List<string>()
                {
                    "Designator", "NavigateToObjectCommand", "DesignatorLocked", "DesignatorVisible"
                }
            },
            {
                nameof(SchDesignatorViewModel), new List<string>()
                {
                    "Text", "NavigateToObjectCommand", "ShowText", "Autoposition", "ValueIsLocked"
                }
            }
        };
    }
}
