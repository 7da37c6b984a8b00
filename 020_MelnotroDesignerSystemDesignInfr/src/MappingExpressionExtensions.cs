using System;
using System.Linq;
using AutoMapper;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping
{
    public static class MappingExpressionExtensions
    {
        /// <summary>
        /// Skips each value-type member of the destination whose source value is null, so a null
        /// structure in saved data leaves the member as it was instead of resetting it.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> IgnoreAllNullStructure<TSource, TDestination>(this IMappingExpression<TSource, TDestination> expression)
        {
            foreach (var property in typeof(TDestination).GetProperties().Where(p => p.CanWrite && p.PropertyType.IsValueType && Nullable.GetUnderlyingType(p.PropertyType) == null))
            {
                var sourceProperty = typeof(TSource).GetProperty(property.Name);
                if (sourceProperty != null)
                    expression.ForMember(property.Name, opts => opts.PreCondition((TSource source) => sourceProperty.GetValue(source) != null));
            }
            return expression;
        }
    }
}
