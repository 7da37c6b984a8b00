/*
 * Holds view model properties keyed by name, ignoring case, so a later property with the same name
 * replaces the earlier one. Lookups by name either throw PropertyNotFoundException or report
 * failure through TryGetViewModelProperty.
 */
using System.Collections;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class ViewModelPropertyCollection : IViewModelPropertyCollection
    {
        /// <summary>
        /// Example: adding "Width" then "WIDTH" leaves one entry, the second property.
        /// </summary>
        private readonly Dictionary<string, IViewModelProperty> properties = new Dictionary<string, IViewModelProperty>(System.StringComparer.OrdinalIgnoreCase);

        public ViewModelPropertyCollection()
        {
        }

        /// <summary>
        /// Duplicate names keep the last property given, as Add does; unlike AddRange, this
        /// constructor does not check for a null sequence and fails on one.
        /// </summary>
        public ViewModelPropertyCollection(IEnumerable<IViewModelProperty> properties)
        {
            foreach (var property in properties)
            {
                this.properties[property.Name] = property;
            }
        }

        public void Add(IViewModelProperty viewModelProperty)
        {
            properties[viewModelProperty.Name] = viewModelProperty;
        }

        public void AddRange(IEnumerable<IViewModelProperty> props)
        {
            if (props == null) return;

            foreach (var prop in props)
            {
                properties[prop.Name] = prop;
            }
        }
        
        public IViewModelProperty this[string name]
        {
            get 
            {
                if (properties.TryGetValue(name, out var viewModelProperty))
                {
                    return viewModelProperty;
                }

                // A missing name raises PropertyNotFoundException with no inner exception;
                // TryGetViewModelProperty probes without throwing.
                throw new PropertyNotFoundException(name, null);
            }
        }

        public int Count => properties.Count;

        public bool TryGetViewModelProperty(string name, out IViewModelProperty viewModelProperty)
        {
            return properties.TryGetValue(name, out viewModelProperty);
        }

        #region IEnumerable

        /// <summary>
        /// Enumerates the stored properties in dictionary order, which is not guaranteed to match
        /// insertion order.
        /// </summary>
        public IEnumerator<IViewModelProperty> GetEnumerator()
        {
            return properties.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
