using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Creates a property view model through its constructor: the first parameter gets the selection
    /// as a list of the type the view model edits, each other parameter the first of the given
    /// dependencies, or else the panel's shared data, that fits its type.
    /// </summary>
    public class PropVmFactoryReflection<TViewModel> : IPropVmFactory where TViewModel : IPropertyViewModelBase
    {
        private readonly object[] dependencies;

        public PropVmFactoryReflection()
            : this(Array.Empty<object>())
        {
        }

        public PropVmFactoryReflection(object[] dependencies)
        {
            this.dependencies = dependencies ?? Array.Empty<object>();
        }

        public IPropertyViewModelBase Create(IDataObject[] dataObjects, IPropertiesSharedData sharedData)
        {
            var constructor = typeof(TViewModel).GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderByDescending(c => c.GetParameters().Length)
                .First();
            var parameters = constructor.GetParameters();
            var available = dependencies.Concat(new object[] { sharedData }).ToList();
            var arguments = new object[parameters.Length];

            arguments[0] = CreateSelection(parameters[0].ParameterType, dataObjects);
            for (var i = 1; i < parameters.Length; i++)
            {
                var parameterType = parameters[i].ParameterType;
                var argument = available.FirstOrDefault(a => a != null && parameterType.IsInstanceOfType(a));
                if (argument == null && !parameters[i].IsOptional)
                {
                    throw new InvalidOperationException(
                        $"{typeof(TViewModel).Name}: no dependency of type {parameterType.Name} was given.");
                }

                available.Remove(argument);
                arguments[i] = argument ?? parameters[i].DefaultValue;
            }

            return (IPropertyViewModelBase)constructor.Invoke(arguments);
        }

        /// <summary>
        /// An array of the list's element type (IReadOnlyList&lt;T&gt;, IList&lt;T&gt; or T[]) holding the
        /// selection.
        /// </summary>
        private static object CreateSelection(Type listType, IDataObject[] dataObjects)
        {
            var elementType = listType.IsArray
                ? listType.GetElementType()
                : listType.GetGenericArguments().Single();
            var selection = Array.CreateInstance(elementType, dataObjects.Length);
            Array.Copy(dataObjects, selection, dataObjects.Length);
            return selection;
        }
    }
}
