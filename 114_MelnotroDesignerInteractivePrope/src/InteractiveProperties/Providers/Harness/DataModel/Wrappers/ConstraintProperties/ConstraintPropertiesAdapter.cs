/*
 * Wraps either a net's or a directive's constraint properties behind one abstract interface, so
 * callers can read and edit schematic constraints without knowing which source they hold. Each
 * concrete adapter forwards every call to the object passed to its constructor, keeping the index
 * or argument unchanged. Both adapters treat a null source the same way: lookups return null,
 * counts return 0, boolean queries return false and the visibility setter does nothing. Lookup
 * results are narrowed with "as", so an object of another type also comes back as null.
 */
using RT_PropertiesDataModel;
using RT_SchConstraintsManager;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.ConstraintProperties
{
    /// <summary>
    /// Callers pick the adapter that matches their source object and then use only this surface.
    /// </summary>
    public abstract class ConstraintPropertiesAdapter
    {
        /// <summary>
        /// Each constraint kind is exposed as an index lookup paired with a count, so callers walk
        /// indices from 0 to count minus one; range checks are left to the wrapped object.
        /// </summary>
        public abstract ISchConstraint GetConstraintRule(int index);
        public abstract int GetConstraintRulesCount();
        public abstract ISchConstraintNetClass GetConstraintNetClass(int index);
        public abstract int GetConstraintNetClassesCount();
        public abstract ISchConstraintDifferentialPair GetConstraintDiffPair(int index);
        public abstract int GetConstraintDiffPairsCount();
        public abstract ISchConstraintDifferentialPairClass GetConstraintDiffPairClass(int index);
        public abstract int GetConstraintDiffPairClassesCount();
        /// <summary>
        /// Both adapters map this pair to the source's GetConstraintCleranceMatrixRule and
        /// GetConstraintCleranceMatrixRulesCount members.
        /// </summary>
        public abstract ISchConstraintClearancesMatrixConstraint GetConstraintClearancesMatrixConstraint(int index);
        public abstract int GetConstraintClearancesMatrixConstraintsCount();
        /// <summary>
        /// Declared as returning object, but both adapters return the source's result only when it
        /// is an ISchConstraint and null otherwise.
        /// </summary>
        public abstract object AddOrUpdateConstraintRule(string uniqueId, int kind, string name, string description, string attributes);
        public abstract bool RemoveConstraintRule(ISchConstraint schConstraint);
        /// <summary>
        /// These take object rather than a specific constraint type, so rules, classes and pairs
        /// can share one visibility call.
        /// </summary>
        public abstract bool GetConstraintObjectVisibility(object schConstraint);
        public abstract void SetConstraintObjectVisibility(object schConstraint, bool isVisible);
        /// <summary>
        /// Both adapters forward this to the source's SetConstraintObjectName, which takes any
        /// constraint object.
        /// </summary>
        public abstract bool SetConstraintClassName(object schConstraintClass, string newName);
        public abstract bool IsConstraintClassNameValid(string className);
        /// <summary>
        /// The net adapter prefixes "Net " to the net's global name, while the directive adapter
        /// returns its source's scope text as it is.
        /// </summary>
        public abstract string GetDataScope();
    }

    /// <summary>
    /// Adapter over a net's properties; the net may be null, and every member then returns its
    /// empty default.
    /// </summary>
    public class NetPropertiesAdapter : ConstraintPropertiesAdapter
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so one adapter always serves the same
        /// net.
        /// </summary>
        private readonly INetProperties netProperties;

        public NetPropertiesAdapter(INetProperties netProperties)
        {
            this.netProperties = netProperties;
        }
        public override ISchConstraint GetConstraintRule(int index)
        {
            // The null-conditional call yields null for a missing net, and "as" also yields null
            // if the returned object is not an ISchConstraint.
            return netProperties?.GetConstraintRule(index) as ISchConstraint;
        }
        public override int GetConstraintRulesCount()
        {
            // "?? 0" turns a missing net into an empty collection, so a caller's index loop runs
            // zero times.
            return netProperties?.GetConstraintRulesCount() ?? 0;
        }
        public override ISchConstraintNetClass GetConstraintNetClass(int index)
        {
            return netProperties?.GetConstraintNetClass(index) as ISchConstraintNetClass;
        }
        public override int GetConstraintNetClassesCount()
        {
            return netProperties?.GetConstraintNetClassesCount() ?? 0;
        }
        public override ISchConstraintDifferentialPair GetConstraintDiffPair(int index)
        {
            return netProperties?.GetConstraintDiffPair(index) as ISchConstraintDifferentialPair;
        }
        public override int GetConstraintDiffPairsCount()
        {
            return netProperties?.GetConstraintDiffPairsCount() ?? 0;
        }
        public override ISchConstraintDifferentialPairClass GetConstraintDiffPairClass(int index)
        {
            return netProperties?.GetConstraintDiffPairClass(index) as ISchConstraintDifferentialPairClass;
        }
        public override int GetConstraintDiffPairClassesCount()
        {
            return netProperties?.GetConstraintDiffPairClassesCount() ?? 0;
        }
        public override ISchConstraintClearancesMatrixConstraint GetConstraintClearancesMatrixConstraint(int index)
        {
            // The adapter's method name spells "Clearances", but the source member it calls is
            // spelled "Clerance".
            return netProperties?.GetConstraintCleranceMatrixRule(index) as ISchConstraintClearancesMatrixConstraint;
        }
        public override int GetConstraintClearancesMatrixConstraintsCount()
        {
            return netProperties?.GetConstraintCleranceMatrixRulesCount() ?? 0;
        }
        public override object AddOrUpdateConstraintRule(string uniqueId, int kind, string name, string description, string attributes)
        {
            // The result is narrowed to ISchConstraint before it is returned as object, so any
            // other returned type becomes null.
            return netProperties?.AddOrUpdateConstraintRule(uniqueId, kind, name, description, attributes) as ISchConstraint;
        }
        public override bool RemoveConstraintRule(ISchConstraint schConstraint)
        {
            // A missing net reports false, the same value as a removal the net declined.
            return netProperties?.RemoveConstraintRule(schConstraint) ?? false;
        }
        public override bool GetConstraintObjectVisibility(object schConstraint)
        {
            return netProperties?.GetConstraintObjectVisibility(schConstraint) ?? false;
        }
        public override void SetConstraintObjectVisibility(object schConstraint, bool isVisible)
        {
            // With a null net the call is skipped and nothing signals that the visibility was not
            // applied.
            netProperties?.SetConstraintObjectVisibility(schConstraint, isVisible);
        }
        public override bool SetConstraintClassName(object schConstraintClass, string newName)
        {
            // A class rename goes through the net's general object-name setter; false covers both
            // a rejected name and a missing net.
            return netProperties?.SetConstraintObjectName(schConstraintClass, newName) ?? false;
        }
        public override bool IsConstraintClassNameValid(string className)
        {
            return netProperties?.IsConstraintObjectNameValid(className) ?? false;
        }
        /// <summary>
        /// String concatenation treats a null name as empty, so a missing net gives exactly "Net "
        /// with a trailing space.
        /// </summary>
        public override string GetDataScope() { return "Net " + netProperties?.GetGlobalName(); }
    }

    /// <summary>
    /// Adapter over directive properties; it mirrors the net adapter member by member, so a change
    /// to one usually needs the same change in the other.
    /// </summary>
    public class DirectivePropertiesAdapter : ConstraintPropertiesAdapter
    {
        private readonly IDirectiveProperties directiveProperties;

        public DirectivePropertiesAdapter(IDirectiveProperties directiveProperties)
        {
            this.directiveProperties = directiveProperties;
        }
        public override ISchConstraint GetConstraintRule(int index)
        {
            // As with the net adapter, a null directive or a result of another type yields null.
            return directiveProperties?.GetConstraintRule(index) as ISchConstraint;
        }
        public override int GetConstraintRulesCount()
        {
            return directiveProperties?.GetConstraintRulesCount() ?? 0;
        }
        public override ISchConstraintNetClass GetConstraintNetClass(int index)
        {
            return directiveProperties?.GetConstraintNetClass(index) as ISchConstraintNetClass;
        }
        public override int GetConstraintNetClassesCount()
        {
            return directiveProperties?.GetConstraintNetClassesCount() ?? 0;
        }
        public override ISchConstraintDifferentialPair GetConstraintDiffPair(int index)
        {
            return directiveProperties?.GetConstraintDiffPair(index) as ISchConstraintDifferentialPair;
        }
        public override int GetConstraintDiffPairsCount()
        {
            return directiveProperties?.GetConstraintDiffPairsCount() ?? 0;
        }
        public override ISchConstraintDifferentialPairClass GetConstraintDiffPairClass(int index)
        {
            return directiveProperties?.GetConstraintDiffPairClass(index) as ISchConstraintDifferentialPairClass;
        }
        public override int GetConstraintDiffPairClassesCount()
        {
            return directiveProperties?.GetConstraintDiffPairClassesCount() ?? 0;
        }
        public override ISchConstraintClearancesMatrixConstraint GetConstraintClearancesMatrixConstraint(int index)
        {
            return directiveProperties?.GetConstraintCleranceMatrixRule(index) as ISchConstraintClearancesMatrixConstraint;
        }
        public override int GetConstraintClearancesMatrixConstraintsCount()
        {
            return directiveProperties?.GetConstraintCleranceMatrixRulesCount() ?? 0;
        }
        public override object AddOrUpdateConstraintRule(string uniqueId, int kind, string name, string description, string attributes)
        {
            // The returned value is null unless the directive returns an ISchConstraint.
            return directiveProperties?.AddOrUpdateConstraintRule(uniqueId, kind, name, description, attributes) as ISchConstraint;
        }
        public override bool RemoveConstraintRule(ISchConstraint schConstraint)
        {
            return directiveProperties?.RemoveConstraintRule(schConstraint) ?? false;
        }
        public override bool GetConstraintObjectVisibility(object schConstraint)
        {
            return directiveProperties?.GetConstraintObjectVisibility(schConstraint) ?? false;
        }
        public override void SetConstraintObjectVisibility(object schConstraint, bool isVisible)
        {
            directiveProperties?.SetConstraintObjectVisibility(schConstraint, isVisible);
        }
        public override bool SetConstraintClassName(object schConstraintClass, string newName)
        {
            return directiveProperties?.SetConstraintObjectName(schConstraintClass, newName) ?? false;
        }
        public override bool IsConstraintClassNameValid(string className)
        {
            return directiveProperties?.IsConstraintObjectNameValid(className) ?? false;
        }
        /// <summary>
        /// Unlike the net adapter, no prefix is added, so a missing directive returns null rather
        /// than an empty string.
        /// </summary>
        public override string GetDataScope() { return directiveProperties?.GetDataScope(); }
    }
}
