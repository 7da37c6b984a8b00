// Stand-in for the host's interop interface RT_PropertiesDataModel.IDirectiveProperties.
namespace RT_PropertiesDataModel
{
    public interface IDirectiveProperties
    {
        object GetConstraintRule(int index);
        int GetConstraintRulesCount();
        object GetConstraintNetClass(int index);
        int GetConstraintNetClassesCount();
        object GetConstraintDiffPair(int index);
        int GetConstraintDiffPairsCount();
        object GetConstraintDiffPairClass(int index);
        int GetConstraintDiffPairClassesCount();
        object GetConstraintCleranceMatrixRule(int index);
        int GetConstraintCleranceMatrixRulesCount();
        object AddOrUpdateConstraintRule(string uniqueId, int kind, string name, string description, string attributes);
        bool RemoveConstraintRule(object schConstraint);
        bool GetConstraintObjectVisibility(object schConstraint);
        void SetConstraintObjectVisibility(object schConstraint, bool isVisible);
        bool SetConstraintObjectName(object schConstraintObject, string newName);
        bool IsConstraintObjectNameValid(string name);
        string GetDataScope();
        object GetParameterSet();
    }
}
