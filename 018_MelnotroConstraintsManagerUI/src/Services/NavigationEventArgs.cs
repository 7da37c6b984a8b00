/*
 * Defines the arguments passed with navigation requests. A page request names a target view and
 * optionally a scope group. A constraint request adds one or more constraint names, whether the
 * target is a class, and whether it should be created when absent.
 */
using System;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.UI.Models;

namespace Melnotro.ConstraintsManager.UI.Services
{
    public class NavigateToPageEventArgs : NavigationEventArgs
    {
        public NavigateToPageEventArgs(ConstraintsViewType viewType, ScopeGroupType? scopeGroupType = null)
        {
            this.ViewType = viewType;
            this.ScopeGroupType = scopeGroupType;
        }

        public ConstraintsViewType ViewType { get; }
        public ScopeGroupType? ScopeGroupType { get; }
    }

    public abstract class NavigationObject
    {
    }

    public class NavigateToConstraintEventArgs : NavigateToPageEventArgs
    {
        public NavigateToConstraintEventArgs(ConstraintsViewType viewType, ScopeGroupType scopeGroupType,
            string constraintName, bool isClass, bool createIfNotExist = false) : base(viewType, scopeGroupType)
        {
            this.ConstraintName = constraintName;
            this.IsClass = isClass;
            this.CreateIfNotExist = createIfNotExist;
        }

        public NavigateToConstraintEventArgs(ConstraintsViewType viewType, ScopeGroupType scopeGroupType,
            string[] constraintNames, bool isClass, bool createIfNotExist = false) : base(viewType, scopeGroupType)
        {
            this.ConstraintNames = constraintNames;
            // ConstraintName mirrors the first entry, or is null for a null or empty array; the
            // single-name constructor leaves ConstraintNames null.
            this.ConstraintName = constraintNames?.FirstOrDefault();
            this.IsClass = isClass;
            this.CreateIfNotExist = createIfNotExist;
        }

        /// <summary>
        /// Hides the nullable base property. Value cannot fail here, because both constructors take
        /// a non-nullable scope group and pass it to the base.
        /// </summary>
        public new ScopeGroupType ScopeGroupType => base.ScopeGroupType.Value;
        public string ConstraintName { get; }
        public string[] ConstraintNames { get; }
        public bool IsClass { get; }
        public bool CreateIfNotExist { get; }
    }

    public abstract class NavigationEventArgs : EventArgs
    {
    }
}
