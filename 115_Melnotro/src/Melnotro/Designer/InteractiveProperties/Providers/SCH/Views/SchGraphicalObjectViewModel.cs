/*
 * Keeps the font wrappers of the current schematic objects registered with the base view model's
 * wrapper inspection, so that edits made through a font wrapper reach each object. Before the data
 * objects change, each font property's inspection is removed. After they change, each object's
 * font is inspected again under its font property name. When a wrapper reports a change, the font
 * setting is applied to every font-bearing object and the matching view-model property is marked
 * as defined. A reload raises property notifications on each font before the base reload runs.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public abstract class SchGraphicalObjectViewModel : SchBasicContainerViewModel
    {
        #region Hooks

        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();

            var dataObjectList = GetDataObjectsSupportISchFont();
            if (dataObjectList.Any())
            {
                foreach (var dataObject in dataObjectList)
                {
                    WrapperInspect(dataObject.FontPropertyName, dataObject.Font);
                }
            }
        }

        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();

            // Removes inspections by the same FontPropertyName keys that OnDataObjectsChanged
            // registers, so each registration added there has a matching removal.
            var dataObjectList = GetDataObjectsSupportISchFont();
            if (dataObjectList.Any())
            {
                foreach (var dataObject in dataObjectList)
                {
                    RemoveWrapperInspect(dataObject.FontPropertyName);
                }
            }
        }

        public override void ProcessWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper,
            string wrapperPropertyName)
        {
            var dataObjectList = GetDataObjectsSupportISchFont();
            if (dataObjectList.Any())
            {
                foreach (var dataObject in dataObjectList)
                {
                    // The object's current font is passed along with the wrapper, so
                    // SetWrapperFont gets both the prior font and the edited wrapper for this
                    // property.
                    var oldValue = dataObject.Font;
                    SchFontWrapper.SetWrapperFont(wrapperPropertyName, dataObject, (SchFontWrapper)wrapper, oldValue);
                }

                // Names are matched with ordinal, case-sensitive equality. If no property has this
                // name, the values are still written but nothing is marked defined.
                var viewModelProperty = ViewModelPropertyList.FirstOrDefault(p => string.Equals(p.Name, viewModelPropertyName));
                if (viewModelProperty != null)
                {
                    SetValueDefined(viewModelProperty);
                }
            }
        }

        /// <summary>
        /// Always returns a new list. It is empty when DataObjectsInternal is null or no item
        /// implements ISchFont, and the callers' loops then do nothing.
        /// </summary>
        protected IList<ISchFont> GetDataObjectsSupportISchFont()
        {
            List<ISchFont> dataObjectList = new List<ISchFont>();
            if (DataObjectsInternal != null)
            {
                foreach (var dataObject in DataObjectsInternal.Where(d => d is ISchFont))
                {
                    dataObjectList.Add((ISchFont)dataObject);
                }
            }

            return dataObjectList;
        }

        protected override void OnReload()
        {
            var dataObjectList = GetDataObjectsSupportISchFont();
            foreach (var dataObject in dataObjectList)
            {
                // Each font raises its notifications first, and only then does the base reload
                // run.
                dataObject.Font.NotifyPropertiesChanged();
            }

            base.OnReload();
        }
        #endregion
    }
}
