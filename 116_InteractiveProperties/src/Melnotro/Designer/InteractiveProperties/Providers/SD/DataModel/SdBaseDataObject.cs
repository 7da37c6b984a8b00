/*
 * Base for data objects in the system design domain. It reports that domain, holds a default line
 * style settings object for subclasses to fall back on, and adds an OnPropertyChanged overload
 * that takes a property expression instead of a name.
 */
using System;
using System.Linq.Expressions;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public abstract class SdBaseDataObject : BaseDataObject
    {
        #region Constructors
        
        protected SdBaseDataObject() { }

        protected SdBaseDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        { }
        
        public override DataObjectDomain GetDomain() => DataObjectDomain.SystemDesign;
        
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Created once when the data object is built and returned on every read, so all callers
        /// get the same instance.
        /// </summary>
        public Rt_SystemDesign.LineStyleSettings DefaultLineStyleSettings { get; } = new Rt_SystemDesign.LineStyleSettings();
        
        #endregion Properties

        #region Utility methods
        
        /// <summary>
        /// For a lambda such as () =&gt; Radius, this reads the member name "Radius" from the
        /// expression body and forwards it to the string overload. A body that is not a plain
        /// member access, such as () =&gt; Radius + 1, makes the cast throw InvalidCastException.
        /// </summary>
        protected virtual void OnPropertyChanged<TProperty>(Expression<Func<TProperty>> projection)
        {
            var memberBody = (MemberExpression)projection.Body;
            OnPropertyChanged(memberBody.Member.Name);
        }

        #endregion
    }
}
